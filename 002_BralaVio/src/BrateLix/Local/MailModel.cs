/*
 * Claims mail attachments and reports the result to the client. Command 61001 goes to
 * GetMailGoodsAward, and HandleCMD then serializes whatever that method left in the inherited
 * RETURN_DATA. The claim first collects the matching mails whose state is not MAIL_AWAR. It then
 * parses each award string, adds currencies to PLAYER_INFO or creates backpack goods and skills.
 * Finally it saves the mail, player and skill tables and fills RETURN_DATA with the changes.
 */
using System.Collections.Generic;
using LitJson;
using BrateLix.Net.Command;
using BrateLix.Local.DB;
using BrateLix.Scene.Shop;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;

namespace BrateLix.Local
{
	//邮件
	public class MailModel:BaseModle
	{
		public MailModel()
		{
		
		}
		
		/// <summary>
		/// Any other command leaves RETURN_DATA untouched, so the reply is just its current
		/// contents.
		/// </summary>
		override public string HandleCMD(int cmd,BaseCommand data)
		{
	
			switch(cmd)
			{
			case 61001:
				GetMailGoodsAward((CCMD61001)data);
				break;
			}
			return HashtableToString(RETURN_DATA);
		}
		
		public MData GetAllMail()
		{
			return M("mail").select();
		}
		
		public MData GetNewMail()
		{
			JsonData data = new JsonData();
			data["state"] = C("MAIL_NEW");
			return M("mail").where(data).select();
		}
		
		public void GetMailGoodsAward(CCMD61001 data)
		{
			int id = data.id;
			MData getMails = new MData();
			MData mails = M("mail");
			// An id of -1 claims every mail not yet in the MAIL_AWAR state; any other id matches
			// only that unclaimed mail, so a claimed or unknown id gives an empty list.
			if(id == -1)
			{
				for(int i = 0;i <mails.Count;i++)
				{
					JsonData mail = mails[i];
					if(intval(mail["state"]) != intval(C("MAIL_AWAR")))
					{
						getMails.Add(mail);
					}
				}
			}else
			{
				for(int i = 0;i <mails.Count;i++)
				{
					JsonData mail = mails[i];
					if(intval(mail["id"]) == id && intval(mail["state"]) != intval(C("MAIL_AWAR")))
					{
						getMails.Add(mail);
					}
				}
				
			}
			
			
			List<int> newGoodsIds = new List<int>();
			List<int> newSkillIds = new List<int>();
			MData gotGoods = new MData();
			JsonData addGoods = null;
			for(int m = 0;m< getMails.Count;m++)
			{
				JsonData info = getMails[m];
				if(!empty(info["award"]))
				{
					// Award strings are pipe separated, and for ids 1 to 4 the second field is the
					// amount, so "1|500" adds 500 gold; an amount of 0 counts as 1.
					string[] data2 = explode("|",info["award"]);
					int goodsid = intval(data2[0]);
					int num = intval(data2[1]);
					if(num == 0)
					{
						num = 1;
					}
					if(goodsid == 1)//金币
					{
						PLAYER_INFO["gold"] = intval(PLAYER_INFO["gold"])+num;
						addGoods = new JsonData();
						addGoods["goods_id"] = C("GOODS_GOLD");
						addGoods["num"] = num;
						gotGoods.Add(addGoods);
						
					}else if(goodsid == 2)//点券
					{
						PLAYER_INFO["cash"] = intval(PLAYER_INFO["cash"])+num;
						
						addGoods = new JsonData();
						addGoods["goods_id"] = C("GOODS_CASH");
						addGoods["num"] = num;
						gotGoods.Add(addGoods);
					}else if(goodsid == 3)//体力
					{
						PLAYER_INFO["energy"] = intval(PLAYER_INFO["energy"])+num;
						
						addGoods = new JsonData();
						addGoods["goods_id"] = C("GOODS_POWER");
						addGoods["num"] = num;
						gotGoods.Add(addGoods);
					}else if(goodsid == 4)//友情点
					{
						PLAYER_INFO["love"] = intval(PLAYER_INFO["love"])+num;
						
						
						addGoods = new JsonData();
						addGoods["goods_id"] = C("GOODS_LOVE");
						addGoods["num"] = num;
						gotGoods.Add(addGoods);
					}else
					{
						// Item awards need a third field: "2001|3|2" means star 3 and count 2, so
						// the loop below calls give_goods twice.
						num = intval(data2[2]);
						int star = intval(data2[1]);
						if(num == 0)
						{
							num = 1;
						}
						//道具
						GoodsBasic tempData = GoodsListManage.Instance.getBasicGood(intval(goodsid));
			            // Materials skip the backpack check; for other items a full backpack sets
			            // the error, and the break leaves the mail loop with later mails
			            // unclaimed.
			            if (!CheckIsMaterial(tempData.type, tempData.subtype) && !CheckPlayerBackPack(num))
						{
			                RETURN_DATA["error"] = L("BACKPACK_IS_FULL");
			                break;
			            }
						
						addGoods = new JsonData();
						addGoods["goods_id"] = goodsid;
						addGoods["num"] = num;
						gotGoods.Add(addGoods);
						int skillid = intval(info["skill"]);
						for(int i = 0;i <num;i++)
						{
							int skillType = 0;
							// When the mail names a skill, each copy gets a new player skill,
							// whose id is passed to give_goods and collected for the skills reply.
							if(skillid != 0)
							{
								skillType = addPlayerSkill(PLAYER_ID,skillid,1);
								array_push(newSkillIds,skillType);
							}
							int goodsType = give_goods(goodsid+"|"+star,C("IN_BACKPACK"),1,skillType);
							if(goodsType > 0)
							{
								array_push(newGoodsIds,goodsType);
							}
						}
						
					}
					// The mail is stamped as claimed and removed from the loaded mail table before
					// the save below.
					info["state"] = C("MAIL_AWAR");
					info["gottime"] = time();
					mails.Remove(info);
				}
			}
			M("mail").save();
			M("player").save();
			if(newSkillIds.Count>0)
			{
				M("skill").save();
			}
			string[] types = {"goods"};
			RETURN_DATA["task"] = CheckTask(types);
			if(newGoodsIds .Count> 0)
			{
				RETURN_DATA["goods"] = getPlayerGoodsList(newGoodsIds);
				RETURN_DATA["info"]  = L("MAIL_GET_GOODS_SUCCESS");
			}
			if(newSkillIds.Count > 0)
			{
			    RETURN_DATA["skills"] = getPlayerSkillList(newSkillIds);
			}
			RETURN_DATA["mail"] = getMails;
			SendPlayerInfo();
			RETURN_DATA["gotGoods"] = gotGoods;
			SaveLog("ACTION_MAIL_GET_AWARD",gotGoods);
			
		}
		
		
		
	
	
		
		
	}
}
