/*
 * Lets the player pick a worn or backpack item and polish it: the window shows its polish
 * progress, its cost in cash and material, and its current and new property lines, and sends
 * polish requests to the server. Init wires the buttons, the bag-window selection hook and the
 * server-data handler, and OnClose removes the hook and handler again. Clicking a list row runs
 * SelectWeapon, then OnSelGoods, then SelWeaponInBag, which sets equipVO and polishStarVO before
 * calling ShowData. The polish buttons send command 15130 for equipVO, and a successful reply
 * refreshes the goods store and redraws through ShowData.
 */
using System.Collections.Generic;
using UnityEngine;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BrateLix.Resources;
using BralaVio.FightCorpse.Scene;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public class EquipPolishWindow : BaseWindow
	{
		/// <summary>
		/// Holds one EquipVO per listed good; GetWeaponById searches it and returns the first entry
		/// whose id matches.
		/// </summary>
		private List<EquipVO> goodsList = new List<EquipVO>();

		public GameObject btnCTrain;

		public GameObject btnReSet;

		public GameObject btnTrain;

		public UILabel labName;

		public UILabel labNewMsg;

		public UILabel labNowMsg;

		public UILabel labPz;
	
		public UILabel labPro;


		public UILabel labUCash;

		public UITexture materialIcon;

		public UILabel labUGold;

		public UILabel txtTimes;

		public UITexture icon;
		
		public UISlider expPro;
		
		public UILabel labEquip;
		
		public UIButton btnSelEquip;
		
		public Transform selEquip;
		
		public UISprite[]  starArr;
		
		public GameObject equipList;

        public GameObject polishContent;
		
		private FullBagWindow bagWinCls;
		
		/// <summary>
		/// The item being polished. It is set by SelWeaponInBag or ShowWindow and must be non-null
		/// before any polish button or server reply is handled.
		/// </summary>
		private EquipVO equipVO;

		
		private GoodsBasic goodsBasic;

		
		private EquipPolishVO polishVO;
		
		/// <summary>
		/// Star-level polish data for equipVO. ShowData multiplies the base polish costs by its
		/// values and uses its propety_num for placeholder lines.
		/// </summary>
		private EquipPolishStarVO polishStarVO;

        public UIScrollView WeaponScroll;
        public UITable ListContent;
        
        //装备列表
		private UISprite selectItem;
		private EquipVO selEquipVo;

		public override void Initialize ()
		{
			base.Initialize ();
			Init ();
		}

		private void Init ()
		{
			DelegateHome.Instance.RunUpBuild ( false ) ; 
			// Registers SelWeaponInBag so a choice made in the bag window also drives this window.
			DelegateBagWindow.Instance.AddToSelInBag (new DelegateBagWindow.VoidSelWeaponInBag (SelWeaponInBag));
			expPro.gameObject.SetActive (false);
			// btnTrain sends polish type 1 and btnCTrain sends type 2. btnReSet sends type 3,
			// which applies the new property lines.
			btnSelEquip.gameObject.AddComponent<UIEventListener> ().onClick = OnShowEquipList;
			btnTrain.gameObject.AddComponent<UIEventListener> ().onClick = OnXiLian;
			btnReSet.gameObject.AddComponent<UIEventListener> ().onClick = OnApplyXiLian;
			btnCTrain.gameObject.AddComponent<UIEventListener> ().onClick = OnZhuanShiXiLian;
			NetManager.Instance.OnReceiveServerData += OnReceiveServerData;

			// The stars stay hidden until EquipUtils.ShowStar draws them for a chosen item.
			foreach ( UISprite star in starArr )
			{
				star.gameObject.SetActive ( false );
			}
			
			( base.transform.FindChild( "Anchor/polish_content/offset/Bottom/cash/btnCTrain/Label" ) ).GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey( "LABLE_0" );
			( base.transform.FindChild( "Anchor/polish_content/offset/Bottom/material/btnTrain/Label" ) ).GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey( "LABLE_1" );
			( base.transform.FindChild( "Anchor/polish_content/offset/up/leftPro/Label" ) ).GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey( "LABLE_2" );
			( base.transform.FindChild( "Anchor/polish_content/offset/up/btnRepleace/Label" ) ).GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey( "LABLE_3" );
			( base.transform.FindChild( "Anchor/polish_content/offset/up/rightPro/Label" ) ).GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey( "LABLE_4" );
			( base.transform.FindChild( "Anchor/polish_content/btnSelEquip/Label" ) ).GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey( "LABLE_5" );
		}

		public override void OnStart ()
		{
			//清理窗口上的内容
			labEquip.text = string.Empty;
			// The property labels are cleared here so OnApplyXiLian sees a blank label before any
			// item is shown.
			labNowMsg.text = string.Empty;
			labNewMsg.text = string.Empty;
			base.OnStart ();
			// Resets the detail panel and shows the list before the rows are built, and building
			// them selects the first row.
			OnShowEquipList(null);
			ShowEquipList ();
		}

        public override void OnShowAnimationEnd()
        {
            base.OnShowAnimationEnd();
            // Lays out the table again and scrolls back to the top once the opening animation has
            // finished.
            ListContent.repositionNow = true;
            WeaponScroll.ResetPosition();
        }

		private  void ShowEquipList ()
		{
			EquipVO item = null;
			List<GoodsInfo> equipList = new List<GoodsInfo> ();
			// Equipped goods are collected first and backpack goods after them, so worn items head
			// the list. Only types 1, 2, 6, 7 and 8 pass the filter.
			Dictionary<int, GoodsInfo> _equipBag = GoodsListManage.Instance.CurEquipGoodsList;
			foreach ( GoodsInfo info in _equipBag.Values )
			{
				if ( info.type == 1 || info.type == 2 || info.type == 6 || info.type == 7 || info.type == 8 )//必须是装备武器药水
				{
					equipList.Add ( info );
				}
			}
			_equipBag = GoodsListManage.Instance.BackPackGoodsList;
			foreach ( GoodsInfo info in _equipBag.Values )
			{
				if ( info.type == 1 || info.type == 2 || info.type == 6 || info.type == 7 || info.type == 8 )//必须是装备武器药水
				{				
					equipList.Add ( info );
				}
			}			
			goodsList.Clear ();
			foreach ( GoodsInfo info in equipList )
			{
				item = new EquipVO ();
				item.id = info.id;
				item.basicId = info.goods_id;
				item.name = info.name;
				item.initProperties ();
				goodsList.Add ( item );
			}
			// Counts the rows so that only the first built row is selected automatically.
			int index = 0 ;
			foreach ( GoodsInfo info in equipList )
			{
				item = new EquipVO ();
				item.id = info.id;
				item.basicId = info.goods_id;
				item.name = info.name;
				item.initProperties ();
				goodsList.Add ( item );
				GameObject obj = ResourcesManager.Instance.InstantiateHUDObject( "WeaponListItem" );
				Transform trans = obj.transform;
                //添加Scrollview 的拖拽回滚
                obj.AddComponent<UIDragScrollView>().scrollView = WeaponScroll;
				// Assigning parent keeps the world transform, so the local position and scale are
				// set afterwards. The table then places the row when repositionNow runs.
				trans.parent = ListContent.transform;
                trans.localPosition = new Vector3(0, -44, 0);
				trans.localScale = Vector3.one;

                updateItem ( obj , item );
				//自动选择第一件武器
				if ( index == 0 )
				{
					// If no good passes the filter, no row is selected and the detail panel stays
					// hidden.
					SelectWeapon ( obj ) ;
				}
				index ++ ;
			}
			// Asks the table to lay the new rows out and moves the scroll view back to its start.
			ListContent.repositionNow = true;
            WeaponScroll.ResetPosition();
		}

		/// <summary>
		/// Fills one list row from item. The row is cleared first, and its click handler is set
		/// only when item is non-null.
		/// </summary>
		private void updateItem ( GameObject obj , EquipVO item )
		{
			Transform objTf = obj.transform ;
			EquipUtils.ShowStar ( objTf , item ) ;
			UITexture icon = null ;
			UILabel text = null ;
			UILabel labID = null ;
			UILabel labCamp = null ;
			UILabel strenNum = null ;
			UIButton btn = null ;
			GameObject btnPluse = null;
			btn = objTf.GetComponent < UIButton > ( ) ;
			icon = ( objTf.FindChild ( "icon" ) ).GetComponent < UITexture > ( ) ;
			text = ( objTf.FindChild ( "labName" ) ).GetComponent < UILabel > ( ) ;
			labCamp = ( objTf.FindChild ( "labEquip" ) ).GetComponent < UILabel > ( ) ;
			strenNum = ( objTf.FindChild ( "labStrenNum" ) ).GetComponent < UILabel > ( ) ;
			labID = ( objTf.FindChild ( "labID" ) ).GetComponent < UILabel > ( ) ;
			Transform traPuls = objTf.FindChild ( "btnPluse" ) ;
			( objTf.FindChild ( "bg" ) ).GetComponent < UISprite > ( ).width = 265 ;
			( objTf.FindChild ( "selectbg" ) ).GetComponent < UISprite > ( ).width = 265 ;
			// The collider is 265 by 83 with its centre at x 130, about half the width, so it
			// covers the widened background from its left edge.
			BoxCollider box = objTf.GetComponent < BoxCollider > ( ) ;
			box.size = new Vector2 ( 265f, 83f );
			box.center = new Vector2 ( 130f, 0f );
			if ( traPuls != null )
			{
				btnPluse = traPuls.gameObject ;
				btnPluse.SetActive ( false ) ;
			}
			// Emptied fields mean a null item gives a blank row that cannot be clicked.
			labID.text = string.Empty;
			text.text = string.Empty;
			labCamp.text = string.Empty;
			icon.mainTexture = null;
			obj.GetComponent < UIEventListener > ().onClick = null;
			
			btn.enabled = false ;
			if ( item != null )
			{
				// SelectWeapon reads this text back with int.Parse to find the item.
				labID.text = item.id.ToString ( );
				icon.mainTexture = item.basic.goodsIcon ( ) ;
				text.text = item.basic.goods_name;
				if ( item.location == 1 )
				{
					labCamp.text = "E";
				}
				// The strengthen count is shown only for items that can be strengthened and have
				// at least one level, so a count of 0 leaves the label unchanged.
				if ( item.CanStren () && item.stren_num > 0 ) 
				{
					strenNum.text = item.stren_num.ToString ( );
				}
				btn.enabled = true ;
				btn.tweenTarget = icon.gameObject ;
				btn.defaultColor = Color.white;
				obj.GetComponent < UIEventListener > ().onClick = SelectWeapon;
			}
		}
		
		private EquipVO GetWeaponById ( int id )
		{
			foreach ( EquipVO item in goodsList )
			{
				if ( item != null && item.id == id )
				{
					return item ;
				}
			}
			return null ;
		}

		/// <summary>
		/// The item is found through the id stored in the row's labID text. A value of -1 is
		/// skipped.
		/// </summary>
		public void SelectWeapon ( GameObject go )
		{
			EquipVO item = null ;
			Transform tf = go.transform.FindChild ( "labID" ) ;
			int id = int.Parse ( ((tf.gameObject).GetComponent < UILabel > ()).text ) ;
			if ( id != - 1 )
			{
				if ( selectItem != null )
				{
					// A zero-length tween hides the old highlight at once, and the new one fades
					// in over 0.4 seconds.
					TweenAlpha.Begin ( selectItem.gameObject , 0.0f , 0.0f ) ;
				}
				selectItem = ( go.transform.FindChild ( "selectbg" ) ).GetComponent < UISprite > ( ) ;
				TweenAlpha.Begin ( selectItem.gameObject , 0.4f , 1.0f ) ;
				item = GetWeaponById ( id ) ;
				OnSelGoods ( item , true ) ;
			}
		}
		
		public void OnSelGoods ( EquipVO item , bool isSel )
		{
			selEquipVo = item ;
			SelWeaponInBag ( selEquipVo ) ;
		}

		private void OnSelectItem ()
		{
			if ( selEquipVo != null )
			{
				SelWeaponInBag ( selEquipVo ) ;
			}
		}
//======================================装备升级后===================================///

		//接收到服务器数据
		private void OnReceiveServerData ( int cmd , BaseCommand data )
		{
			switch ( cmd )
			{
			// Only command 15130 is handled, and every other command is ignored.
			case 15130 :
				OnPolishBack ( ( SCMD15010 )data ) ;
				break ;
			}
		}
		
		private void OnPolishBack ( SCMD15010 data )
		{
			// An error text is only shown and leaves the data unchanged. On success the goods
			// store is updated first, then equipVO recomputes its properties and ShowData redraws.
			if ( data.errorMsg != string.Empty )
			{
				AlertMessageTip ( data.errorMsg ) ;
			}
            else
            {
                GoodsListManage.Instance.UpdateGoodsInfo(data.goodsList);
                equipVO.initProperties();
                ShowData();
            }
		}
		
		//显示装备列表
		private void OnShowEquipList ( GameObject go )
		{
			labName.text = string.Empty;
			labPz.text = string.Empty;
			labPro.text = string.Empty;
			icon.mainTexture = null;
			labEquip.text = string.Empty;
			expPro.gameObject.SetActive ( false ) ;
			EquipUtils.ShowStar ( selEquip , null ) ;
			equipList.SetActive ( true );
			polishContent.SetActive ( false );
		}
		
		
		private void OnXiLian ( GameObject go )
		{
			XiLianGoods ( equipVO.id, 1 );
		}
			
		private void OnZhuanShiXiLian ( GameObject go )
		{
			XiLianGoods ( equipVO.id , 2 );
		}
		
		public void XiLianGoods ( int gid , int type )
		{
            CCMD15130 packet = new CCMD15130 ();
			packet.gid = gid;
			packet.type = type;
			SendDataToServer ( 15130, packet );
        }
		
		/// <summary>
		/// 应用洗炼属性
		/// </summary>
		/// <param name="go">Go.</param>
		private void OnApplyXiLian ( GameObject go )
		{
			// Returns without sending a request when the new-property label is blank, for example
			// right after OnStart.
			if ( labNewMsg.text.Trim () == string.Empty )
			{
				return;
			}
			XiLianGoods ( equipVO.id , 3 );
		}

		
		/// <summary>
		/// 显示装备属性
		/// </summary>
		/// <param name="vo">Vo.</param>
		public void ShowWindow ( EquipVO vo )
		{
			equipVO = vo ;
			goodsBasic = equipVO.basic;
			icon.mainTexture = goodsBasic.goodsIcon ();
			ShowData ();
		}

	

		private void ShowData ()
		{
			// Redraws the polish panel from equipVO and polishStarVO. Both must be non-null here.
			labName.text = equipVO.basic.goods_name;

			labPz.text = LanguageManager.Instance.GetValueByKey ( "LABEL14" ) + equipVO.QualityString ;
			labPro.text = LanguageManager.Instance.GetValueByKey ( "LABEL15" );

			icon.mainTexture = equipVO.basic.goodsIcon ();
			
			EquipUtils.ShowStar ( selEquip, equipVO);
			if ( equipVO.location == GoodsLocation.Equiping )
			{
				labEquip.text = "E";
			}
			else
			{
				labEquip.text = string.Empty;
			}
			
			expPro.gameObject.SetActive ( true ) ;
			
			// Polish data is keyed by type and quality. For example, type 1 and quality 4 give the
			// key "1_4". When there is no entry, the progress and cost fields are not updated.
			polishVO = EquipManager.Instance.GetEquipPolish ( equipVO.type + "_" + equipVO.quality );
			if ( polishVO != null )
			{
				// This is a fraction of completed polishes. For example, a polishNum of 3 and a
				// polishCount of 10 give 0.3 and the text "3/10".
				expPro.value = ( float ) equipVO.polishNum / (float) polishVO.polishCount;
				txtTimes.text =  equipVO.polishNum + "/" + polishVO.polishCount ;
				// Each cost is the base value times the star factor. For example, a cash of 100
				// times 2 gives 200, and a material_num of 5 times 2 needs 10 pieces.
				labUCash.text = ( polishVO.cash * polishStarVO.cash ) .ToString ();
				int needMaterialNum = polishVO.material_num * polishStarVO.material_num;
				GoodsInfo materalVo = GoodsListManage.Instance.getOneTypeGoods ( polishVO.material ) ;
				int materialNum = 0;
				if ( materalVo != null )
				{
					materialNum = materalVo.num;
				}
				// With 4 pieces owned and 10 needed, the label reads "4/10" in red. The label is
				// white once enough are held.
				if ( needMaterialNum > materialNum )
				{
					labUGold.color = Color.red;
				}
				else
				{
					labUGold.color = Color.white;
				}
				labUGold.text = materialNum + "/" + needMaterialNum;
				GoodsBasic basicGoodsVo = GoodsListManage.Instance.getBasicGood(polishVO.material);
				materialIcon.mainTexture = basicGoodsVo.goodsIcon ();

                GameObject obj = materialIcon.transform.parent.gameObject;
				// The goods id is stored in the object name so that OnShowGoodsInfo can parse it
				// back.
				obj.name = basicGoodsVo.goods_id.ToString ();
				UIEventListener listener = obj.GetComponent < UIEventListener > ( );
				// A listener is added only when none exists, so redrawing does not stack
				// components.
				if ( listener == null )
				{
					listener = obj.AddComponent < UIEventListener > ( );
				}
				//添加效果
				obj.GetComponent < UIButton > ( ).tweenTarget = materialIcon.gameObject;				
				listener.onClick = OnShowGoodsInfo;
			}
			// An empty property string is shown as one placeholder line per polishable property,
			// as set by polishStarVO.
			if ( equipVO.polishPro == string.Empty )
			{
				labNowMsg.text = AddEmtpyProperty ( polishStarVO.propety_num ) ;
			}
			else
			{
				labNowMsg.text = equipVO.polishPro ;
			}
			
			if ( equipVO.newPolishPro == string.Empty )
			{
				labNewMsg.text = AddEmtpyProperty ( polishStarVO.propety_num );
			}
			else
			{
				labNewMsg.text = equipVO.newPolishPro;
			}
			// Applying is possible only when there are new property lines, so the button and its
			// click handler are switched together.
			if ( equipVO.newPolishPro != string.Empty )
			{
				//按钮变为可点击
				( btnReSet.GetComponent < UIButton > ( ) ) .enabled = true;
				btnReSet.gameObject.GetComponent < UIEventListener > ( ).onClick = OnApplyXiLian;
			}
			else
			{
				//按钮变为不可点击
				( btnReSet.GetComponent < UIButton > ( ) ) .enabled = false;
				btnReSet.gameObject.GetComponent < UIEventListener > ( ).onClick = null;
			}

            polishContent.SetActive(true);
		}
		
		private string AddEmtpyProperty ( int num )
		{
			string str = string.Empty;
			// Each line ends with a newline. For example, a num of 3 gives three placeholder
			// lines, and a num of 0 gives an empty string.
			for ( int i = 0 ; i < num ; i ++ )
			{
				str += LanguageManager.Instance.GetValueByKey ( "EMPTY_PROPERTY" ) + "\n";
			}
			return str;
		}
		
		/// <summary>
		/// 显示材料窗口
		/// </summary>
		/// <param name="button">Button.</param>
		public void OnShowGoodsInfo ( GameObject button )
		{
			// Parses the goods id that ShowData stored in the object name.
			int basicId = int.Parse ( button.name );
			EquipUtils.ShowGoodsTipsByGoodsId ( basicId );
		}
		
		
		/// <summary>
		/// 点击装备图标打开背包窗口
		/// </summary>
		/// <param name="go">Go.</param>
		private void OnClickHandler ( GameObject go )
		{
			switch ( go.name )
			{
			case "icon" :
				bagWinCls.Show ();
				break;
			}
		}

		//选择背包里的装备
		private void SelWeaponInBag ( EquipVO item )
		{
			item.initProperties ();

			// The star data key is the type and star joined by an underscore. For example, type 2
			// and star 3 give "2_3".
			EquipPolishStarVO starVO = EquipManager.Instance.GetEquipPolishStar ( string.Concat( item.type , "_" , item.star ) );
			// When there are no polishable properties, only an alert is shown, and equipVO and
			// polishStarVO keep their earlier values.
			if ( starVO.propety_num < 1 )//没有可洗练属性时不显示洗练界面
			{
				AlertMessageTip ( LanguageManager.Instance.GetValueByKey ( "EQUIP_POLISH_STAR_LOW" ) );
				return ;
			}
			equipVO = item;
			polishStarVO = starVO;
			ShowData ();
		}
		/// <summary>
		/// 返回
		/// </summary>
		/// <param name="button">Button.</param>
		public override void OnClose ( GameObject button )
		{
			// Undoes the hook, the build toggle and the server subscription made in Init.
			DelegateBagWindow.Instance.RemoveInSelInBag (new DelegateBagWindow.VoidSelWeaponInBag (SelWeaponInBag));
			DelegateHome.Instance.RunUpBuild ( true ) ;
			NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
			base.OnClose ( null );
		}
	}
}
