/*
 * Holds the map, career and dungeon-award tables in one shared instance, which InitData fills from
 * local protobuf files. Lookups return null, or an empty list, for a missing id or key.
 * UpdateMapInfo writes server progress onto the loaded city and map objects, then recomputes each
 * opened city's star totals and pass summaries. UpdateFuBenAwardList copies award statuses onto
 * the loaded entries, so callers see these tables as shared live state.
 */
using System.Collections.Generic;
using System.IO;
using BrateLix.Scene.VO.map;
using BrateLix.LocalData;
using BralaVio.FightCorpse.VO.Player;

namespace BrateLix.Scene.Map
{
    public class MapManager
    {
        private static readonly MapManager _instance = new MapManager();
        /// <summary>
        /// Stays null until InitData runs, unlike the other two tables, so city lookups and
        /// UpdateMapInfo throw if called first.
        /// </summary>
        private Dictionary<int, CityVO> _cityDict;
        private Dictionary<int, CareerVO> careerDic = new Dictionary<int, CareerVO>();
        private Dictionary<string, FuBenAwardVO> fuBenAwardDic = new Dictionary<string, FuBenAwardVO>();

        /// <summary>
        /// Each call replaces all three tables, so objects fetched earlier, and progress written
        /// onto them, are no longer the ones held here.
        /// </summary>
        public void InitData()
        {
            using (Stream stream = LocalDataManager.Instance.LoadProtoBufFile("Map.txt"))
            {
                _cityDict = ProtoBuf.Serializer.Deserialize<Dictionary<int, CityVO>>(stream);
                stream.Close();
                stream.Dispose();
            }

            using (Stream stream = LocalDataManager.Instance.LoadProtoBufFile("roleCareer.txt"))
            {
                careerDic = ProtoBuf.Serializer.Deserialize<Dictionary<int, CareerVO>>(stream);
                stream.Close();
                stream.Dispose();
            }

            using (Stream stream = LocalDataManager.Instance.LoadProtoBufFile("fubenaward.txt"))
            {
                fuBenAwardDic = ProtoBuf.Serializer.Deserialize<Dictionary<string, FuBenAwardVO>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        public static MapManager Instance
        {
            get
            {
                return _instance;
            }
        }

        public Dictionary<int, CityVO> CityDic
        {
            get { return _cityDict; }
        }

        public CityVO GetCityVOById(int id)
        {
            if (_cityDict.ContainsKey(id))
            {
                return _cityDict[id];
            }
            return null;
        }

        public MapVO GeMapVOById(int cityId, int mapId)
        {
            CityVO vo = GetCityVOById(cityId);
            if (vo != null)
            {
                return vo.GetMapVo(mapId);
            }
            return null;
        }

        /// <summary>
        /// Scans the whole award table and returns an empty list, never null, when the city has no
        /// entries.
        /// </summary>
        public List<FuBenAwardVO> GetFuBenAwardList(int cityid)
        {
            List<FuBenAwardVO> list = new List<FuBenAwardVO>();
            foreach (FuBenAwardVO vo in fuBenAwardDic.Values)
            {
                if (vo.cityid == cityid)
                {
                    list.Add(vo);
                }
            }
            return list;
        }

        public FuBenAwardVO GetFuBenAwardVO(string key)
        {
            if (fuBenAwardDic.ContainsKey(key))
            {
                return fuBenAwardDic[key];
            }
            return null;
        }

        public CareerVO GetCareerInfo(int id)
        {
            if (careerDic.ContainsKey(id))
            {
                return careerDic[id];
            }
            return null;
        }

        /**
         * 体力回复时间
         * */
        public int EnergyTime()
        {
            // Requires career id 1 to be loaded, since a null result from GetCareerInfo makes this
            // read throw.
            CareerVO vo = GetCareerInfo(1);
            return vo.energy_time;
        }

        public void UpdateMapInfo(List<OpenMapVO> list)
        {
            CityVO cityVo = null;
            MapVO mapVo = null;
            foreach (OpenMapVO open in list)
            {
                // Unknown cities are skipped; a known city is marked opened even if its map id is
                // not found, and nothing here sets isOpened back to false.
                if (_cityDict.ContainsKey(open.city_id))
                {
                    cityVo = _cityDict[open.city_id];
                    cityVo.isOpened = true;
                    mapVo = cityVo.GetMapVo(open.map_id);
                    if (mapVo != null)
                    {
                        // A status_1 above 0 means opened and exactly 2 means passed, so a value
                        // of 1 gives opened but not passed.
                        mapVo.isOpened = open.status_1 > 0;
                        mapVo.isPass = open.status_1 == 2;
						mapVo.star_1 = open.star_1;
						mapVo.star_2 = open.star_2;
						mapVo.star_3 = open.star_3;
                        mapVo.isShow = open.isShow;
                        mapVo.passLevel = open.level;
                        mapVo.status_1 = open.status_1;
                        mapVo.status_2 = open.status_2;
                        mapVo.status_3 = open.status_3;
                    }
                }
            }

            int curLevel = 1;
            foreach (CityVO vo in _cityDict.Values)
            {
                curLevel = 1;
                int curLevel2 = 1;
                // Totals are reset before recounting so repeated updates don't accumulate; cities
                // that are not opened end with both totals at 0 and keep their old passLevel and
                // passStar.
                vo.curStar = 0;
                vo.totalStar = 0;
                if (vo.isOpened)
                {
                    // passLevel becomes the highest tier from 1 to 3 whose status is above 0 on
                    // any map, and defaults to 1. For example, one map with status_2 = 1 and
                    // another with status_3 = 1 gives 3.
                    foreach (MapVO map in vo.maps)
                    {
                        vo.curStar += map.star_1 + map.star_2 + map.star_3;
                        // Each map adds a fixed 9 to the maximum, so a 4-map city gets a totalStar
                        // of 36.
                        vo.totalStar += 9;
                        curLevel2 = 1;
                        if (map.status_1 > 0)
                        {
                            curLevel2 = 1;
                        }
                        if (map.status_2 > 0)
                        {
                            curLevel2 = 2;
                        }
                        if (map.status_3 > 0)
                        {
                            curLevel2 = 3;
                        }
                        if (curLevel2 > curLevel)
                        {
                            curLevel = curLevel2;
                        }
                    }
                    vo.passLevel = curLevel;

                    // passStar becomes the smallest count, across maps, of leading tiers whose
                    // status is 2 or more. For example, maps at (2,2,1) and (2,1,0) count 2 and 1,
                    // so passStar is 1.
                    curLevel = 3;
                    foreach (MapVO map in vo.maps)
                    {
                        if (map.status_1 < 2)
                        {
                            curLevel2 = 0;
                        }
                        else if (map.status_2 < 2)
                        {
                            curLevel2 = 1;
                        }
                        else if (map.status_3 < 2)
                        {
                            curLevel2 = 2;
                        }

                        if (curLevel2 < curLevel)
                        {
                            curLevel = curLevel2;
                        }
                    }
                    vo.passStar = curLevel;
                }
            }
        }


        public void UpdateFuBenAwardList(List<FuBenAwardVO> list)
        {
            string key = string.Empty;
            foreach (FuBenAwardVO vo in list)
            {
                // Builds the key from city id and star, so city 3 with star 9 gives "3_9". Only
                // status is copied, and entries not already loaded under that key are ignored.
                key = vo.cityid.ToString() + "_" + vo.star;
                if (fuBenAwardDic.ContainsKey(key))
                {
                    fuBenAwardDic[key].status = vo.status;
                }
            }
        }
    }
}
