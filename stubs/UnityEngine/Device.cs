// Plain stand-ins for what the phone and its services do: Game Center sign-in (Social) and the
// Android ad SDK (AndroidJavaObject, whose calls are printed). Neither talks to a real service.
using System;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        string id { get; }
        string userName { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>Sign-in succeeds only for the account the host set (its --user).</summary>
        public static string s_deviceAccount;
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public string id { get { return authenticated ? s_deviceAccount : "0"; } }
            public string userName { get { return authenticated ? s_deviceAccount : string.Empty; } }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = !string.IsNullOrEmpty(s_deviceAccount);
                callback(authenticated);
            }
        }
        public static ILocalUser localUser { get; } = new LocalUser();
    }

    public class AndroidJavaObject
    {
        readonly string m_class;
        public AndroidJavaObject(string className, params object[] args) { m_class = className; }
        public void CallStatic(string methodName, params object[] args)
        {
            Console.WriteLine("ad SDK: " + m_class + "." + methodName + "(" + string.Join(", ", args.Select(a => a.ToString())) + ")");
        }
    }
}
