/*
 * Plays the end-of-battle result window as a chain of timed steps. SumMethod stores the server
 * result, zeroes the labels and fills the goods list. OnStart then starts a chain linked by
 * Invoke: the victory sprite, the score panel, the count-up in Update, one star at a time, the
 * goods slide-in, and finally the buttons and level-up. Every later step reads serverData, so
 * SumMethod must run before ShowScore fires.
 */
using System.Collections.Generic;
using BrateLix.Scene.VO.BackPack;
using UnityEngine;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Audio;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Scene;
using BralaVio.FightCorpse.Scene.NewStep;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Utils;
using BrateLix.Net.Command;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class FightOverPanel : BaseWindow
	{
		public GameObject box;
		public GameObject btnBack;
		public GameObject btnReplay;
		public Transform itemBox;
		public GameObject star1;
		public GameObject star2;
		public GameObject star3;
		public UISprite battleWin;
		
		public UILabel labExp;
		public UILabel labGold;
		public UILabel labScore;
		public UILabel labCash;
		public UIScrollView goodsListScrollView;
		public GameObject goodsList;
		public GameObject spriteVictory;
		public GameObject StarContent;
		public GameObject ScoreConent;
		public GameObject GoodsContent;
		public GameObject buttons;
		public GameObject[] starArr;

		/// <summary>
		/// Seconds each label takes to count up to its target, and also the delay before the stars
		/// appear.
		/// </summary>
		float countNumberSpeed = 1f;
		
		List<Transform> items;
		SCMD15305 serverData;
		/// <summary>
		/// Index in starArr of the next star ShowStart reveals.
		/// </summary>
		private int curStarIndex = 0;
		private float curExp;
		private float curGold;
		private float curCash;
		private float curScore;
		private float lasttime;
		
		/// <summary>
		/// Hides every star so ShowStart can reveal them one at a time.
		/// </summary>
		public override void Initialize ()
		{
			transform.FindChild("Anchor/offset/buttons/back/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_62");
			transform.FindChild("Anchor/offset/buttons/OneMore/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("REPLAY");
			transform.FindChild("Anchor/offset/ScoreConent/labScoreTitle").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("ZHUI_ZHONG_DEFEN");
			base.Initialize ();
			btnBack.AddComponent<UIEventListener>().onClick = OnBack;
			btnReplay.AddComponent<UIEventListener>().onClick = ReEnterScence;
			foreach (GameObject go in starArr)
			{
				go.SetActive(false);
			}
		}
		
		
        public override void OnStart()
        {
            base.OnStart();
			ShowVictory();
        }

        void Reset()
		{
			if (box != null)
            {
                box.SetActive(false);
            }
        }

        void ShowNumber()
        {
        }

        /// <summary>
        /// Labels start at 0 because Update counts them up from there once showScore is set.
        /// </summary>
        public void SumMethod(SCMD15305 data)
        {
            serverData = data;
            labExp.text = "0";
            labGold.text = "0";
            labScore.text = "0";
			labCash.text = "0";
            ShowGoodsList(data);
            AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1116), gameObject);//游戏结算
        }

        void ShowGoodsList( SCMD15305 data)
		{
			WeaponItem item = null;
            Dictionary<int, int> getGoodsDic = data.gotGoodsDic;
            List<GoodsInfo> goodsList1 = data.goodsList;
            // Each entry gets a WeaponItem under the goods list with matching layer and scale,
            // plus a UIDragScrollView so dragging an item scrolls the list.
            foreach (var i in goodsList1)
            {
                item = InstantiateHUDObject("WeaponItem").GetComponent<WeaponItem>();
                item.transform.parent = goodsList.transform;
                NGUITools.SetLayer(item.gameObject, goodsList.layer);
                NGUITools.SetChildLayer(item.transform, goodsList.layer);
                item.transform.localScale = Vector3.one;
                UIDragScrollView dragScrView = item.gameObject.AddComponent<UIDragScrollView>();
                dragScrView.scrollView = goodsListScrollView;

                EquipVO itemvo = EquipManager.Instance.GetEquipById(i.id);
                // Only non-equipment shows a count, and only if gotGoodsDic holds its id: an id
                // mapped to 3 shows " x3".
                if (!itemvo.isEquip())
                {
                    item.SetData(itemvo);
                    if (getGoodsDic.ContainsKey(i.id))
                    {
                        item.labCount.text = " x" + getGoodsDic[i.id];
                        item.labCount.gameObject.SetActive(true);
                    }
                }
                else
                {
                    item.SetData(itemvo);
                }
                item.ClickItemDelegateEvent = OnItemClick;
            }
        }

        void OnBack( GameObject button)
        {
			SceneManager.Instance.EnterHomeScence();
			Close();
        }
		private bool showScore;
		void Update()
		{
			if( showScore )
			{
				CountNumber( ref curExp, serverData.exp, labExp);
				CountNumber( ref curGold, serverData.gold, labGold);
				CountNumber( ref curCash, serverData.cash, labCash);
				CountNumber( ref curScore, serverData.score, labScore);
				
			}
		}

		/// <summary>
		/// Adds max/countNumberSpeed per second, so any target is reached in countNumberSpeed
		/// seconds. With max 500 and speed 1, a 0.02 s frame adds 10, and the last step is clamped
		/// to 500. A max of 0 or less leaves the label at the 0 set by SumMethod.
		/// </summary>
		private void CountNumber( ref float cur, float max, UILabel lab )
		{
			if( max > cur)
			{	
				cur = cur + Time.deltaTime * (float)max/(float)countNumberSpeed;
				if( cur > max)
					cur = max;
				lab.text = Mathf.RoundToInt(cur).ToString();
			}
		}
		private float lastScoreTime;
		/// <summary>
		/// Copying new_level into old_level keeps ShowPlayLevelUp from firing this a second time.
		/// </summary>
		void PlayerUpLevel()
		{
			SceneManager.Instance.CurrentSence.OnPlayerLevelUp(serverData.old_level,serverData.new_level);
			serverData.old_level =  serverData.new_level;
		}

    

        void ReEnterScence(GameObject button)
        {
            // Closing first resets drops and stops the win tween, then the scene reloads.
            OnClose(button);
            SceneManager.Instance.ReEnterScence();
        }

        public override void OnClose(GameObject button)
        {
            Clean();
			if( battleWin != null)
				iTween.Stop(battleWin.gameObject);
            base.OnClose(button);
        }

        void Clean()
        {
            DropManager.Instance.Reset();
            if (items != null)
            {
                foreach (var item in items)
                {
                    item.parent = null;
                    Destroy(item.gameObject);
                }
                items.Clear();
            }
            items = null;
        }

        void OnItemClick(EquipVO item)
        {
            EquipUtils.ShowGoodsTips(item.id);
        }
		/// <summary>
		/// Hides stars, score and buttons, parks the goods content two screen widths to the left,
		/// and grows the victory sprite over 0.3 s, with Showbg timed to the end of that tween.
		/// </summary>
		void ShowVictory()
		{
			StarContent.SetActive(false);
			ScoreConent.SetActive(false);
			buttons.SetActive(false);
			GoodsContent.transform.localPosition = new Vector3(-2*Screen.width, 0, 0);
			spriteVictory.transform.localScale = Vector3.zero;
			TweenScale.Begin(spriteVictory, 0.3f, Vector3.one);
			Invoke("Showbg", 0.3f);
			goodsListScrollView.ResetPosition();
			
		}
		
		void Showbg()
		{
			ScoreConent.SetActive(true);
			ScoreConent.transform.localScale = Vector3.zero;
			TweenScale.Begin(ScoreConent, 0.3f, Vector3.one);
			Invoke("ShowScore", 0.3f);
		}
		
		/// <summary>
		/// ShowStart waits countNumberSpeed seconds, the time the counts need to finish.
		/// </summary>
		void ShowScore()
		{
			showScore = true;
			AudioVO o = SoundsManager.Instance.GetAudioVoById(1175);
			AudioManager.Instance.PlaySound(o, ScoreConent);
			Invoke("ShowStart", countNumberSpeed);
		}
		
		/// <summary>
		/// Re-invoked every 0.3 s, showing one star per call until curStarIndex reaches
		/// serverData.star. With 2 stars it runs three times, and the last call shakes star two and
		/// moves on to the goods list. serverData.star must not exceed the length of starArr.
		/// </summary>
		void ShowStart()
		{
			AudioManager.Instance.StopSound(ScoreConent);
			StarContent.SetActive(true);
			if (curStarIndex > 0)
			{
				iTween.ShakePosition(starArr[curStarIndex - 1].transform.parent.gameObject, new Vector3(0.02f,0.02f, 0),0.15f);
			}
			if (curStarIndex < serverData.star)
			{
				GameObject go = starArr[curStarIndex];
				go.SetActive(true);
				Vector3 finalPos = go.transform.localPosition;
				// Stars start 300 left and 200 below their place at ten times their size, then
				// settle into place over 0.3 s.
				go.transform.localPosition = new Vector3(finalPos.x - 300,finalPos.y -200,finalPos.z);
				go.transform.localScale = Vector3.one *10;
				TweenPosition.Begin(go, 0.3f,finalPos);
				TweenScale.Begin(go, 0.3f, Vector3.one);
				AudioVO o = SoundsManager.Instance.GetAudioVoById(1138);
				AudioManager.Instance.PlaySound(o, go);
				curStarIndex++;
				Invoke("ShowStart", 0.3f);
			}
			else
			{
				ShowGoodsList();	
			}
		}
		
		void ShowGoodsList()
		{
			// An even goods count shifts the list 50 to the left; then the goods content slides
			// into view.
			if (serverData.goodsList.Count%2 == 0)
				goodsList.transform.localPosition = new Vector3(-50,0,0);
			GoodsContent.transform.localPosition = new Vector3(0, -81, 0);
			ShowButtons();

		}
		
		void ShowButtons()
		{
			buttons.SetActive(true);
			NewStepManager.Instance.CheckNewStep();
			ShowPlayLevelUp();
			
		}
		/// <summary>
		/// Level-up runs only when the level rose.
		/// </summary>
		void ShowPlayLevelUp()
		{
			if (serverData.old_level < serverData.new_level)
				PlayerUpLevel();
		}
	}
}
