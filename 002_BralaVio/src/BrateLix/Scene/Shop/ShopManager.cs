/*
 * ShopType holds integer shop-category constants. ShopManager is a singleton that reads three
 * protobuf-net dictionaries from local data files in InitData: shop goods, cash-shop entries and
 * gift packs. The lookup methods and getters read those dictionaries. ResetCashShop and ResetLiBao
 * each reload one table. getShopGoods sends command 15018, and ShowLiBaoWin opens a named window
 * on the current scene and passes it a gift pack. InitData must run before GetCashShopVO or
 * GetLiBaoVO, because the dictionaries are null until then.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using BrateLix.HUD;
using BrateLix.LocalData;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.Shop.Vo;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.VO.LiBao;


namespace BrateLix.Scene.Shop
{
    /// <summary>
    /// Category values 0, 1 and 2, held as plain int constants rather than an enum.
    /// </summary>
    public class ShopType
    {
        public const int XIANSHI = 0;
        public const int YONGYU = 1;
        public const int ZUANSHI = 2;
    }

    public class ShopManager : BaseManager
    {
        /// <summary>
        /// Public static field created when the class is first used.
        /// </summary>
        public static ShopManager Instance = new ShopManager();

        //商城数据
        private Dictionary<int, ShopGoodsVo> _shopGoodsVoDic;
        private Dictionary<int, CashShopVO> _cashShopVODic;
        private Dictionary<int, LiBaoVO> _liBaoVODic;

        
        public List<ShopGoodsVo> shopGoodsList = new List<ShopGoodsVo>();
        public List<CashShopVO> cashShopList = new List<CashShopVO>();

        //--------------------------通用函数集------------------------------

        public override void OnReceiveServerData(int cmd, BaseCommand data)
        {
            switch (cmd)
            { 
                case 15018:
                    break;
                default:
                    break;
            
            }

        }

        //加载服务器数据
        public void InitData()
        {
            //加载商城表数据
            using(Stream _stream = LocalDataManager.Instance.LoadProtoBufFile("shop.txt"))
            {
                // protobuf-net reads the dictionary as repeated key and value pairs; the whole
                // table replaces whatever was there.
                _shopGoodsVoDic = Serializer.Deserialize<Dictionary<int, ShopGoodsVo>>(_stream);
                _stream.Close();
                _stream.Dispose();
            }

            //加载迷你币数据
            using(Stream _stream = LocalDataManager.Instance.LoadProtoBufFile("cashshop.txt"))
            {
                _cashShopVODic = Serializer.Deserialize<Dictionary<int, CashShopVO>>(_stream);
                _stream.Close();
                _stream.Dispose();
            }

            //加载礼包数据
            using(Stream _stream = LocalDataManager.Instance.LoadProtoBufFile("libao.txt"))
            {
                _liBaoVODic = Serializer.Deserialize<Dictionary<int, LiBaoVO>>(_stream);
                _stream.Close();
                _stream.Dispose();
            }

            
        }

        public Dictionary<int, ShopGoodsVo> ShopGoodsVoDic
        {
            get{ return _shopGoodsVoDic; }
        }

        public Dictionary<int, CashShopVO> CashShopVODic
        {
            get { return _cashShopVODic; }
        }

        /// <summary>
        /// 获取商城物品列表
        /// </summary>
        public void getShopGoods()
        {
            CCMD15018 ccmd = new CCMD15018();
            SendDataToServer(15018, ccmd);
        }

        /// <summary>
        /// 获取CashShopVO内容
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public CashShopVO GetCashShopVO(int id)
        {
            // Returns null for an unknown id instead of throwing.
            if (_cashShopVODic.ContainsKey(id))
            {
                return _cashShopVODic[id];
            }

            return null;
        }

        //重新加载CashShopVO配置
        public void ResetCashShop()
        {
            // Replaces the cash-shop table as a whole, so entries not in the file are gone
            // afterwards.
            using (Stream _stream = LocalDataManager.Instance.LoadProtoBufFile("cashshop.txt"))
            {
                _cashShopVODic = Serializer.Deserialize<Dictionary<int, CashShopVO>>(_stream);
                _stream.Close();
                _stream.Dispose();
            }
        }

        //加载礼包数据
        public void ResetLiBao()
        {
            using (Stream _stream = LocalDataManager.Instance.LoadProtoBufFile("libao.txt"))
            {
                _liBaoVODic = Serializer.Deserialize<Dictionary<int, LiBaoVO>>(_stream);
                _stream.Close();
                _stream.Dispose();
            }
        }

        public LiBaoVO GetLiBaoVO(int id)
        {
            if (_liBaoVODic.ContainsKey(id))
            {
                return _liBaoVODic[id];
            }
            return null;
        }

        /// <summary>
        /// 显示礼包窗口
        /// </summary>
        /// <param name="id"></param>
        public void ShowLiBaoWin(int id,string name)
        {
            // The window name comes from the caller, and the window must carry a LiBaoBaseWin
            // component. An unknown id passes null to SetData.
            LiBaoBaseWin win = SceneManager.Instance.CurrentSence.ShowWindow(name).GetComponent<LiBaoBaseWin>();
            LiBaoVO vo = GetLiBaoVO(id);
            win.SetData(vo);
        }
    }
}
