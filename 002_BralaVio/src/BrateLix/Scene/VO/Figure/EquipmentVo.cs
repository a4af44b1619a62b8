/*
 * Holds sixteen equipment slots as separate GoodsInfo fields, the_1_Grid through the_16_Grid. Each
 * slot starts null until code assigns it, so readers must check every slot for null.
 */
using BrateLix.Scene.VO.BackPack;

namespace BrateLix.Scene.VO.Figure
{
	public class EquipmentVo
	{
		public GoodsInfo the_1_Grid;
		public GoodsInfo the_2_Grid;
		public GoodsInfo the_3_Grid;
		public GoodsInfo the_4_Grid;
		public GoodsInfo the_5_Grid;
		public GoodsInfo the_6_Grid;
		public GoodsInfo the_7_Grid;
		public GoodsInfo the_8_Grid;
		public GoodsInfo the_9_Grid;
		public GoodsInfo the_10_Grid;
		public GoodsInfo the_11_Grid;
		public GoodsInfo the_12_Grid;
		public GoodsInfo the_13_Grid;
		public GoodsInfo the_14_Grid;
		public GoodsInfo the_15_Grid;
		public GoodsInfo the_16_Grid;
	}
}
