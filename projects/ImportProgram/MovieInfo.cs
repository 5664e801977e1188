/*
 * Holds one movie's data as public fields that the import code fills and reads. Only AlbumIDs,
 * TagsTime, IsNull and ChildMovie get initial values; the other strings start null and the numbers
 * start at zero.
 */
using System;
using System.Collections;

namespace ImportProgram
{
    /// <summary>
    /// 电影信息实体类
    /// </summary>
    public class MovieInfo
    {
        public string MovieId;
        public string MovieName;
        public string MovieOtherName;
        public int MovieClassId;
        public int MovieClassID1;
        public int MovieAreaId;
        public int MovieLanguageId;
        public int MovieRecommendLevel;
        public string MovieDirector;
        public string MoviePlayer;
        public string MovieDefinition;
        public string MovieBrief;
        public decimal MovieSize;
        public string MovieJoinTime;
        public string MoviePlacard;
        public byte[] Torrent;
        public int MovieSN;
        public bool FromClient;
        public string FilePath;
        public int MovieAge;
        public bool Recommended;
        public bool ClassicFilms;
        public int HitCount;
        public int MonthHit;
        /// <summary>
        /// AlbumIDs and TagsTime start as empty strings rather than null, so they can be
        /// concatenated or stored without a null check.
        /// </summary>
        public string AlbumIDs = "";
        public string Tags;
        public string TagsTime = "";
        public bool IsFile;
        public string Extension;
        //电影信息不存在时为true
        public bool IsNull = true;
        //子影片：集数 -> 文件路径
        public Hashtable ChildMovie = new Hashtable();
    }
}
