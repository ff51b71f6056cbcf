/*
 * Keeps an int as two key-masked halves beside a plain copy; reads return zero when they disagree.
 */
using System;
using UnityEngine;

public struct sAntiHackInt
{
	uint m_foreInt;

	uint m_backInt;

	uint m_plainInt;

	uint m_xorKey;

	bool bIsInit;

	public void Init()
	{
		this.m_foreInt = 0u;
		this.m_backInt = 0u;
		this.m_plainInt = 0u;
		// Integer Range excludes its max, so keys run from 1 to 999.
		this.m_xorKey = (uint)UnityEngine.Random.Range(1, 1000);
		this.bIsInit = true;
	}

	public int Int
	{
		get
		{
			if (!this.bIsInit)
			{
				this.Init();
			}
			// Unmasks each half and reassembles them into the original value.
			int num = (int)(this.m_foreInt ^ this.m_xorKey) << 16 | (int)((this.m_backInt ^ this.m_xorKey) >> 16);
			if (num != (int)this.m_plainInt)
			{
				return 0;
			}
			return num;
		}
		set
		{
			if (!this.bIsInit)
			{
				this.Init();
			}
			this.m_foreInt = ((uint)value & 4294901760u) >> 16 ^ this.m_xorKey;
			this.m_backInt = (((uint)value & 65535u) << 16 ^ this.m_xorKey);
			this.m_plainInt = (uint)value;
		}
	}
}
