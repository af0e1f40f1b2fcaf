/*
 * Holds the knock and door-open sound names, a space-and-comma delimiter, per-rarity timing
 * strings and a time-sorted play list; Start sets the step to setting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaSEController : MonoBehaviour
{
		private enum SEPlayStep
		{
				setting,
				playing,
		}

		private SEPlayStep step;

		private readonly char[] DELIMITER = new char[] {' ', ','};
		private readonly string SE_KNOCK = "se_Gacha_don";
		private readonly string SE_DOOROPEN = "se_Gacha_push";
		/// <summary>
		/// Keys are play times, so entries iterate in time order and each time holds one sound
		/// name.
		/// </summary>
		private SortedList<float, string> m_PlayList; 

		//	レアリティに応じてドン音と、ドアオープン音のタイミングで入れる
		public string m_KnockPlayTime;
		public string m_KnockPlayTimePlural;
		public string m_OpenPlayTime;
		public string m_OpenPlayTimePlural;

		//	ガチャ演出現在再生回数 レアリティ毎にドン音とドアオープン音合わせた再生回数
		private int m_PlayCntCurrent;

		//	Animatorから最大再生回数取得
		private int m_PlayCntMax;
		private AnimatorStateInfo m_AnimeInfo;

		private void Start ()
		{
				step = SEPlayStep.setting;
		}

		private void Update ()
		{
		}

		private void Setting ()
		{
		}

		private void Playing ()
		{
		}
}
