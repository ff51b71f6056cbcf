/*
 * Loading screen that adds nothing to its UIUnit base class.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILoading : UIUnit
{

}
