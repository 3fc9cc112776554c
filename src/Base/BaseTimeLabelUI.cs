/*
 * Each frame writes time, formatted by BaseQuick.SecondsToTimeString with the show flags, into the
 * Text component found in Awake; time is only read here.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Base
{
	public class BaseTimeLabelUI : BaseMonoBehaviour
	{
		public float time;

		public bool showZeroDays;
		public bool showZeroHours;
		public bool showZeroMinutes;

		public bool showMilliSeconds;

		protected Text text;
		
		protected virtual void Awake()
		{
			text = GetComponent<Text>();
		}

		protected virtual void Update()
		{
			text.text = BaseQuick.SecondsToTimeString(time, showZeroDays, showZeroHours, showZeroMinutes, showMilliSeconds);
		}
	}
}
