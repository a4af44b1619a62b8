using System.Collections.Generic;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.VO.drop
{
    // client-side draws from drop.txt, weighted by ItemVO.probability; results are copies, so a caller may change them
    public class DropUtils
    {
        // the item the server chose (SceneManager.dropList holds item ids)
        public static ItemVO DropItem(DropVO vo, int id)
        {
            if (vo == null) return null;
            ItemVO item = vo.GetItemById(id);
            return item == null ? null : Copy(item);
        }

        // one roll: something drops with chance droppro %, then one item by weight
        public static ItemVO DropItem(DropVO vo)
        {
            if (vo == null || vo.items == null || vo.items.Count == 0) return null;
            if (vo.droppro < UnityEngine.Random.Range(1, 101)) return null;
            return Copy(vo.items[Draw(vo.items)]);
        }

        // the first pool items of the drop, in the order they are drawn (the first one is the prize)
        public static DropVO GetDropVO(int dropId, int pool)
        {
            return GetDropVO(dropId, pool, pool);
        }

        // the prize and num more items, drawn from the first pool items of the drop
        public static DropVO GetDropVO(int dropId, int pool, int num)
        {
            DropVO vo = CopyDrop(dropId);
            if (vo == null) return null;
            List<ItemVO> rest = vo.items.GetRange(0, System.Math.Min(pool, vo.items.Count));
            vo.items = new List<ItemVO>();
            while (rest.Count > 0 && vo.items.Count <= num)
            {
                int i = Draw(rest);
                vo.items.Add(rest[i]);
                rest.RemoveAt(i);
            }
            return vo;
        }

        // the whole drop in its own order (the slots of the wheel); the prize, drawn from the first total items, has isdrop set
        public static DropVO GetRotaryVO(int dropId, int total)
        {
            DropVO vo = CopyDrop(dropId);
            if (vo == null) return null;
            vo.items[Draw(vo.items.GetRange(0, System.Math.Min(total, vo.items.Count)))].isdrop = true;
            return vo;
        }

        private static DropVO CopyDrop(int dropId)
        {
            DropVO data = DropManager.Instance.GetDropVOById(dropId);
            if (data == null) return null;
            DropVO vo = new DropVO();
            vo.id = data.id;
            vo.type = data.type;
            vo.droppro = data.droppro;
            vo.msg1 = data.msg1;
            vo.msg2 = data.msg2;
            vo.price = data.price;
            vo.modelId = data.modelId;
            vo.basepro = data.basepro;
            vo.payid = data.payid;
            vo.items = new List<ItemVO>();
            if (data.items != null)
            {
                foreach (ItemVO item in data.items) vo.items.Add(Copy(item));
            }
            return vo;
        }

        // index of an item drawn by weight
        private static int Draw(List<ItemVO> items)
        {
            int sum = 0;
            foreach (ItemVO item in items) sum += item.probability;
            int roll = UnityEngine.Random.Range(0, sum);
            for (int i = 0; i < items.Count; i++)
            {
                roll -= items[i].probability;
                if (roll < 0) return i;
            }
            return items.Count - 1;
        }

        private static ItemVO Copy(ItemVO item)
        {
            ItemVO vo = new ItemVO();
            vo.id = item.id;
            vo.type = item.type;
            vo.probability = item.probability;
            vo.num = item.num;
            vo.goods_id = item.goods_id;
            vo.time = item.time;
            vo.modelId = item.modelId;
            vo.isshow = item.isshow;
            vo.star = item.star;
            vo.icon = item.icon;
            vo.name = item.name;
            vo.skill = item.skill;
            vo.skillpro = item.skillpro;
            return vo;
        }
    }
}
