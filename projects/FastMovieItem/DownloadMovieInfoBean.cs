/*
 * Holds one row of the download list. The constructor takes every column as an already formatted
 * string, three getters expose the name and the identifiers, and ToStrings turns the stored values
 * into the list's cells. Nothing is changed after construction, so a new bean is needed whenever a
 * row's state, speed or completion count changes.
 */
using System;

namespace FastMovieItem
{
    /// <summary>
    /// 下载列表(lvMain)的一行，各列都是已格式化的字符串
    /// </summary>
    public class DownloadMovieInfoBean
    {
        private String m_MovieId;
        private String m_MovieName;//电影名称
        private String m_ClassName;//类别
        private String m_MovieSize;//总大小
        private String m_MovieRate;//完成数
        private String m_FinishTime;//完成时间(存储地址列)
        private String m_State;//状态
        private String m_Speed;//下载速度
        private String m_MovieLevel;//级别
        private String m_mh;//下载句柄
        private String m_FileId;
        private String m_MovieAge;//上映年代
        private String m_MoviePlayer;//主要演员
        private String m_AreaName;//地区

        public DownloadMovieInfoBean(String movieId, String movieName, String className, String movieSize, String movieRate, String finishTime, String state,
            String speed, String movieLevel, String mh, String fileId, String movieAge, String moviePlayer, String areaName)
        {
            m_MovieId = movieId;
            m_MovieName = movieName;
            m_ClassName = className;
            m_MovieSize = movieSize;
            m_MovieRate = movieRate;
            m_FinishTime = finishTime;
            m_State = state;
            m_Speed = speed;
            m_MovieLevel = movieLevel;
            m_mh = mh;
            m_FileId = fileId;
            m_MovieAge = movieAge;
            m_MoviePlayer = moviePlayer;
            m_AreaName = areaName;
        }

        public String MovieId
        {
            get { return m_MovieId; }
        }

        public String MovieName
        {
            get { return m_MovieName; }
        }

        public String FileId
        {
            get { return m_FileId; }
        }

        /// <summary>
        /// 按lvMain的列顺序：电影名称, 状态, 类别, 总大小, 完成数, 下载速度, 级别, mh, 上映年代, 存储地址, 主要演员, 地区
        /// </summary>
        public String[] ToStrings()
        {
            // The cell order differs from the constructor's: state moves to second place, and
            // m_FinishTime fills the storage-address column after the release year. Any change to
            // the list's columns must be mirrored here.
            String[] strArr = { m_MovieName, m_State, m_ClassName,
            m_MovieSize, m_MovieRate, m_Speed, m_MovieLevel,
            m_mh, m_MovieAge, m_FinishTime, m_MoviePlayer, m_AreaName };
            // Null fields become "" so that every cell gets text; the array always has 12 entries.
            for (int i = 0; i < strArr.Length; i++)
            {
                if (strArr[i] == null)
                {
                    strArr[i] = "";
                }
            }
            return strArr;
        }
    }
}
