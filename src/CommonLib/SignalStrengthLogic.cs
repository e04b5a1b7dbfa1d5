/*
 * Maps a window of heartbeat outcomes to a signal strength by reading the window as a binary
 * number and using it to index a fixed 32-entry table, with optional logging of the result.
 */
namespace CommonLib
{
	using System;
	using UnityEngine;

	public class SignalStrengthLogic
	{
		private const string CLASSNAME = "SignalStrengthLogic";

		/// <summary>
		/// Indexed by the pattern from getSignalStrength; its 32 entries cover every pattern of a
		/// five-slot window.
		/// </summary>
		private static readonly MessageUtils.SignalStrength[] STRENGTH_LOGIC = new MessageUtils.SignalStrength[]
		{
			MessageUtils.SignalStrength.DISCONNECTED,
			MessageUtils.SignalStrength.POOR,
			MessageUtils.SignalStrength.POOR,
			MessageUtils.SignalStrength.MEDIUM,
			MessageUtils.SignalStrength.POOR,
			MessageUtils.SignalStrength.POOR,
			MessageUtils.SignalStrength.POOR,
			MessageUtils.SignalStrength.MEDIUM,
			MessageUtils.SignalStrength.POOR,
			MessageUtils.SignalStrength.POOR,
			MessageUtils.SignalStrength.POOR,
			MessageUtils.SignalStrength.MEDIUM,
			MessageUtils.SignalStrength.POOR,
			MessageUtils.SignalStrength.MEDIUM,
			MessageUtils.SignalStrength.MEDIUM,
			MessageUtils.SignalStrength.EXCELLENT,
			MessageUtils.SignalStrength.POOR,
			MessageUtils.SignalStrength.POOR,
			MessageUtils.SignalStrength.POOR,
			MessageUtils.SignalStrength.MEDIUM,
			MessageUtils.SignalStrength.POOR,
			MessageUtils.SignalStrength.MEDIUM,
			MessageUtils.SignalStrength.MEDIUM,
			MessageUtils.SignalStrength.GOOD,
			MessageUtils.SignalStrength.POOR,
			MessageUtils.SignalStrength.MEDIUM,
			MessageUtils.SignalStrength.MEDIUM,
			MessageUtils.SignalStrength.GOOD,
			MessageUtils.SignalStrength.MEDIUM,
			MessageUtils.SignalStrength.GOOD,
			MessageUtils.SignalStrength.GOOD,
			MessageUtils.SignalStrength.EXCELLENT
		};

		public static MessageUtils.SignalStrength getSignalStrength(bool[] pingList)
		{
			int pattern = 0;
			string pingLog = "";
			// The last slot is the lowest bit and slot 0 the highest: with five slots, all true
			// gives 31 (EXCELLENT), [T,T,T,T,F] gives 30 (GOOD), [F,T,T,T,T] gives 15 (EXCELLENT),
			// and all false gives 0 (DISCONNECTED).
			for (int i = pingList.Length - 1, bit = 0; i >= 0; i--, bit++)
			{
				if (pingList[i])
				{
					pattern += (int)Math.Pow(2d, bit);
				}
				pingLog = pingLog + " " + (pingList[i] ? 1 : 0);
			}
			// Patterns beyond the table, which need more than five slots, fall back to entry 0,
			// DISCONNECTED.
			if (pattern >= STRENGTH_LOGIC.Length)
			{
				pattern = 0;
			}
			MessageUtils.SignalStrength strength = STRENGTH_LOGIC[pattern];
			if (CommonUtils.SHOW_SIGNAL_LOGS)
			{
				Debug.Log(CLASSNAME + " : Current State = " + strength + " :" + pingLog);
			}
			return strength;
		}
	}
}
