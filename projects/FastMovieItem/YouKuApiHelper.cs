/*
 * Turns a video page address or video id from several video sites into a list of direct media
 * segment URLs. GetVideoInfo downloads each site's JSON, XML or tagged-text description, and the
 * site methods pull fields out of it. The Youku methods read the "data" array and unscramble each
 * stream's file id with getFileID and getFileIDMixString, using the entry's seed, to build one URL
 * per segment; GetUrltime and GetUrl then append further quality columns to rows already built.
 * The QQ, letv, ku6, flvcd and 1905 paths follow their own request chains. Each public method
 * catches failures and reports "error", 0, an empty string or false instead of throwing, and list
 * results come back through ref parameters.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using LitJson;

namespace FastMovieItem
{

    public class YouKuApiHelper
    {
        #region 函数原型
        /// <summary>
        /// Builds an id string: the current Unix time in milliseconds, then two random 4-digit
        /// numbers written straight after it with no separator.
        /// </summary>
        private string genSid()
        {
            // Next(999) returns 0..998, so ep is always 1000..1998, and ep_1 (from Next(9000)) is
            // 1000..9999; both therefore add exactly four digits.
            int ep = (int)(1000 + Math.Floor(((double)new Random().Next(999))));
            int ep_1 = (int)(1000 + Math.Floor(((double)new Random().Next(9000))));
            // Subtracting the 1970-01-01 ticks from UtcNow ticks gives the elapsed time since the
            // Unix epoch, which is then read in milliseconds.
            TimeSpan fileid = (new TimeSpan(DateTime.UtcNow.Ticks - new DateTime(1970, 1, 1, 0, 0, 0).Ticks));
            return Convert.ToInt64(fileid.TotalMilliseconds).ToString() + "" + ep + "" + ep_1;
        }
        /// <summary>
        /// Maps a '*'-separated list of numeric indexes onto the seed-derived character permutation
        /// from getFileIDMixString, producing the real file id one character per index.
        /// </summary>
        private string getFileID(string fileid, string seed)
        {
            string str6 = this.getFileIDMixString(seed);
            string[] strArray = fileid.Split(new char[] { '*' });
            StringBuilder builder = new StringBuilder();
            // The last split piece is skipped because the input ends with '*', leaving an empty
            // final element; for example "3*0*2*" splits into "3","0","2","" and yields mix[3],
            // mix[0], mix[2].
            for (int i = 0; i < (strArray.Length - 1); i++)
            {
                // Each index must be 0..67 (the permutation length); a non-numeric piece or a
                // larger index throws, and the caller's catch turns that into a false result.
                int index = int.Parse(strArray[i]);
                builder.Append(str6[index]);
            }
            return builder.ToString();
        }
        /// <summary>
        /// Produces a permutation of the 68-character alphabet that is fully determined by the
        /// seed, so the same seed always gives the same mix string.
        /// </summary>
        private string getFileIDMixString(string seed)
        {
            double num2 = Convert.ToDouble(seed);
            StringBuilder builder = new StringBuilder();
            // The alphabet has 26 lowercase, 26 uppercase, 6 punctuation characters and 10 digits,
            // 68 in all; the loop runs once per character.
            StringBuilder builder2 = new StringBuilder("abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ/\\:._-1234567890");
            int length = builder2.Length;
            for (int i = 0; i < length; i++)
            {
                // Each step derives the next num2 from the previous one and keeps it below 65536,
                // so a non-negative seed stays in 0..65535.
                num2 = ((num2 * 211.0) + 30031.0) % 65536.0;
                // Because num2/65536 is below 1, the index falls in 0..remaining-1 and always
                // picks one of the characters still left in builder2.
                int num4 = (int)Math.Floor((double)((num2 / 65536.0) * ((double)builder2.Length)));
                builder.Append(builder2[num4]);
                // Removing the chosen character shrinks builder2, so no character can be picked
                // twice and the output uses every character exactly once.
                builder2.Remove(num4, 1);
            }
            return builder.ToString();
        }
        /// <summary>
        /// Combines key2 with hex digits derived from key1, which is parsed as up to eight hex
        /// digits into a signed 32-bit int.
        /// </summary>
        private string genKey(string key1, string key2)
        {
            int num = Convert.ToInt32(key1, 0x10);
            // Casting to long sign-extends, so a key1 with its top bit set becomes a negative
            // value whose XOR result prints as 16 hex digits.
            long num2 = ((long)num) ^ 0xa55aa5a5L;
            // Substring(8) keeps everything after the eighth hex digit: a negative key1 leaves the
            // low 8 digits, while a non-negative key1 gives exactly 8 digits and appends nothing
            // to key2.
            return (key2 + Convert.ToString(num2, 0x10).Substring(8));
        }


        /// <summary>
        /// Extracts the Youku video id from a page URL into videoId and returns true, or returns
        /// false and leaves videoId untouched.
        /// </summary>
        private bool GetVideoId(string _url, ref string videoId)
        {
            Regex reg = new Regex(@"^http:\/\/v\.youku\.com\/v_show\/id_([\w\d+_-]*)\.html|^http:\/\/v\.youku\.com\/v_show\/id_([\w\d+_-]*)=\.html", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            Match m = reg.Match(_url);
            if (m.Success)
            {
                // Only one alternative can succeed, so the id comes from whichever group captured.
                videoId = m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value;
                return true;
            }
            else
            {

                // Playlist pages carry no id in the URL, so the page is downloaded and the id is
                // read from a script variable.
                Regex reg1 = new Regex(@"^http:\/\/v\.youku\.com\/v_playlist", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                if (reg1.IsMatch(_url))
                {
                    try
                    {
                        WebClient http = new WebClient();
                        // ASCII decoding turns non-ASCII bytes into '?', which the id pattern
                        // below tolerates because it looks only for word characters and '-'.
                        string lpdata = System.Text.ASCIIEncoding.ASCII.GetString(http.DownloadData(_url));
                        // Group 2 captures the quoted value assigned to videoId2; group 1 is only
                        // the variable name.
                        Regex reg2 = new Regex(@"(?is)var\s+(videoId2)+?\s*=\s*'([\w-]+)'\s*;", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                        Match m1 = reg2.Match(lpdata);
                        if (m1.Success)
                        {
                            videoId = m1.Groups[2].Value;
                            return true;
                        }
                    }
                    catch
                    {
                        return false;
                    }
                }
                // Reached when the URL matches neither form or the playlist page lacks the
                // variable.
                return false;

            }
        }
        #endregion
        #region 爬页面信息的方式
        /// <summary>
        /// 取页面
        /// </summary>
        public string GetVideoUrlInfo(string videourl)
        {
            // Resolves the page URL to an id, then returns the raw playlist response text, or
            // "error" when the id cannot be found or the download fails.
            try
            {
                string url = "http://v.youku.com/player/getPlayList/VideoIDS/{0}";
                string videoId = string.Empty;

                if (GetVideoId(videourl, ref videoId))
                {

                    WebClient http = new WebClient();
                    // The playlist endpoint takes the id as a path segment; the body is returned
                    // as ASCII text without parsing.
                    string lpdata = System.Text.ASCIIEncoding.ASCII.GetString(http.DownloadData(string.Format(url, videoId)));
                    return lpdata;
                }
                else
                {
                    return "error";
                }


            }
            catch
            {
                return "error";
            }
        }
        /// <summary>
        /// 取得文件长度
        /// </summary>
        public static ulong GetHTTPFileSize(string sURL)
        {
            ulong lngFileSize = 0;
            try
            {
                HttpWebRequest objWebRequest = (HttpWebRequest)HttpWebRequest.Create(sURL);
                // HEAD asks only for headers, so the size is learned without downloading the body.
                objWebRequest.Method = "HEAD";
                // Timeout is in milliseconds, so this waits up to 100 seconds.
                objWebRequest.Timeout = 100000;
                HttpWebResponse objWebResponse = (HttpWebResponse)objWebRequest.GetResponse();
                // When the response has no Content-Length, ContentLength is -1, and in the default
                // unchecked context the cast yields ulong.MaxValue, which callers see as non-zero.
                lngFileSize = (ulong)objWebResponse.ContentLength;
                objWebResponse.Close();
            }
            catch
            {
                lngFileSize = 0;
            }
            return lngFileSize;
        }

        /// <summary>
        /// 取得文件长度，并返回错误信息
        /// </summary>
        public ulong GetHTTPFileSize(string sURL,ref string errormsg)
        {
            ulong lngFileSize = 0;
            // errormsg is cleared first so a success never carries a message from an earlier call.
            errormsg = "";
            try
            {
                HttpWebRequest objWebRequest = (HttpWebRequest)HttpWebRequest.Create(sURL);
                objWebRequest.Method = "HEAD";
                objWebRequest.Timeout = 100000;
                HttpWebResponse objWebResponse = (HttpWebResponse)objWebRequest.GetResponse();
                lngFileSize =  (ulong)objWebResponse.ContentLength;
                objWebResponse.Close();
            }
            catch (System.Exception ex)
            {
                lngFileSize = 0;
                // Zero together with the exception message signals failure; a real zero-length
                // response also returns 0 but with an empty message.
                errormsg = ex.Message;
            }
            return lngFileSize;
        }

        /// <summary>
        /// 取页面
        /// </summary>
        public string GetVideoInfo(string url)
        {
            try
            {
                // Shared download helper for every site method; callers test for "" and "error"
                // before parsing.
                WebClient http = new WebClient();
                string lpdata = System.Text.ASCIIEncoding.ASCII.GetString(http.DownloadData(url));
                return lpdata;
            }
            catch
            {
                // Any download failure collapses to the literal "error" rather than throwing.
                return "error";
            }
        }
        /// <summary>
        /// 如果是A开通的用
        /// </summary>
        public bool GetUrlA(string videourl, ref List<string> list)
        {
            try
            {
                // Unlike GetUrl, this takes the full playlist URL and downloads it directly
                // instead of building it from an id.
                string url = GetVideoInfo(videourl);
                if (url == "" || url == "error")
                {
                    return false;
                }
                else
                {
                    // The response is parsed as JSON and each element of "data" describes one
                    // video with its seed, stream ids and segment lists.
                    JsonData jd = JsonMapper.ToObject(url);
                    JsonData js = jd["data"];
                    // A new list replaces whatever the caller passed, so rows from earlier calls
                    // are never kept.
                    list = new List<string>();
                    foreach (JsonData J2 in js)
                    {
                        string jstr;
                        jstr = J2["seed"].ToString();
                        string sey1 = (string)J2["key1"];
                        string sey2 = (string)J2["key2"];
                        JsonData js_f = J2["streamfileids"];
                        string streamfileids_hd2 = "";
                        string streamfileids_mp4 = "";
                        string streamfileids_flv = "";
                        string file_hd2 = "";
                        string file_mp4 = "";
                        string file_flv = "";

                        string host = "http://f.youku.com/player/getFlvPath/sid/00_00/st/flv/fileid/";
                        string squls;

                        // Each quality is read in its own try so that a missing quality leaves its
                        // id empty instead of aborting the whole entry.
                        try
                        {
                            streamfileids_hd2 = J2["streamfileids"]["hd2"].ToString();
                        }
                        catch
                        {
                        }
                        try
                        {
                            streamfileids_mp4 = J2["streamfileids"]["mp4"].ToString();
                        }
                        catch
                        {
                        }
                        try
                        {
                            streamfileids_flv = J2["streamfileids"]["flv"].ToString();
                        }
                        catch
                        {
                        }

                        // Only qualities whose stream id was found are expanded; with none found,
                        // the entry adds no rows.
                        if (streamfileids_hd2 != "")
                        {
                            file_hd2 = getFileID(streamfileids_hd2, jstr);
                            JsonData jsegs = J2["segs"]["hd2"];
                            string k2 = "";
                            for (int i = 0; i < jsegs.Count; i++)
                            {
                                k2 = jsegs[i]["k"].ToString();
                                // Characters 8 and 9 of the file id are replaced by the segment
                                // index in two uppercase hex digits, so segment 10 puts "0A"
                                // there; the file id must be at least 10 characters long.
                                squls = host + file_hd2.Substring(0, 8) + i.ToString("X2") + file_hd2.Substring(10) + "?K=" + k2;
                                // Rows read "hd2 NN url", where NN is the decimal segment number,
                                // for example "hd2 10 ..." for the eleventh segment.
                                list.Add("hd2 " + i.ToString("00") + " " + squls);
                            }
                        }


                        if (streamfileids_mp4 != "")
                        {
                            file_mp4 = getFileID(streamfileids_mp4, jstr);
                            JsonData jsegs = J2["segs"]["mp4"];
                            string k2 = "";
                            for (int i = 0; i < jsegs.Count; i++)
                            {
                                k2 = jsegs[i]["k"].ToString();
                                // Swapping "/flv/" for "/mp4/" changes only the st path segment,
                                // since "/fileid/" does not contain that text.
                                squls = host.Replace("/flv/", "/mp4/") + file_mp4.Substring(0, 8) + i.ToString("X2") + file_mp4.Substring(10) + "?K=" + k2;
                                list.Add("mp4 " + i.ToString("00") + " " + squls);
                            }
                        }

                        if (streamfileids_flv != "")
                        {
                            file_flv = getFileID(streamfileids_flv, jstr);
                            JsonData jsegs = J2["segs"]["flv"];
                            string k2 = "";
                            for (int i = 0; i < jsegs.Count; i++)
                            {
                                k2 = jsegs[i]["k"].ToString();
                                squls = host + file_flv.Substring(0, 8) + i.ToString("X2") + file_flv.Substring(10) + "?K=" + k2;
                                list.Add("flv " + i.ToString("00") + " " + squls);
                            }
                        }


                    }
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Builds one row per segment holding the segment file id, a relative request path and the
        /// duration of that segment in each quality; with all three qualities present a row reads
        /// fileid|path|hd2 seconds|mp4 seconds|flv seconds.
        /// </summary>
        public bool GetUrltime(string videoid, ref List<string> list)
        {
            try
            {
                string url = GetVideoInfo(string.Format("http://v.youku.com/player/getPlayList/VideoIDS/{0}", videoid));
                if (url == "" || url == "error")
                {
                    return false;
                }
                else
                {
                    JsonData jd = JsonMapper.ToObject(url);
                    JsonData js = jd["data"];
                    list = new List<string>();
                    foreach (JsonData J2 in js)
                    {
                        string jstr;
                        jstr = J2["seed"].ToString();
                        string sey1 = (string)J2["key1"];
                        string sey2 = (string)J2["key2"];
                        JsonData js_f = J2["streamfileids"];
                        string streamfileids_hd2 = "";
                        string streamfileids_mp4 = "";
                        string streamfileids_flv = "";
                        string file_hd2 = "";
                        string file_mp4 = "";
                        string file_flv = "";

                        // The path has no scheme or host, so whoever uses a row must prefix the
                        // server.
                        string host = "/player/getFlvPath/sid/00_00/st/flv/fileid/";
                        string squls;
                        // Durations default to "0" so a quality without a segment at that position
                        // still adds a column.
                        string ftime_hd2 = "0";
                        string ftime_mp4 = "0";
                        string ftime_flv = "0";
                        try
                        {
                            streamfileids_hd2 = J2["streamfileids"]["hd2"].ToString();
                        }
                        catch
                        {
                        }
                        try
                        {
                            streamfileids_mp4 = J2["streamfileids"]["mp4"].ToString();
                        }
                        catch
                        {
                        }
                        try
                        {
                            streamfileids_flv = J2["streamfileids"]["flv"].ToString();
                        }
                        catch
                        {
                        }

                        if (streamfileids_hd2 != "")
                        {
                            file_hd2 = getFileID(streamfileids_hd2, jstr);
                            JsonData jsegs = J2["segs"]["hd2"];
                            string k2 = "";
                            for (int i = 0; i < jsegs.Count; i++)
                            {
                                // The "seconds" value is copied as text exactly as the JSON holds
                                // it.
                                ftime_hd2 = jsegs[i]["seconds"].ToString();
                                k2 = jsegs[i]["k"].ToString();
                                // Reassigning file_hd2 is harmless because only characters 8 and 9
                                // change and the length stays the same, so each pass yields the id
                                // for segment i.
                                file_hd2 = file_hd2.Substring(0, 8) + i.ToString("X2") + file_hd2.Substring(10);
                                squls = host + file_hd2 + "?K=" + k2;
                                // The file id comes first so rows can be matched by segment name;
                                // the other qualities append their columns later.
                                list.Add(file_hd2 + "|" + squls + "|" + ftime_hd2);
                            }
                        }


                        if (streamfileids_mp4 != "")
                        {
                            file_mp4 = getFileID(streamfileids_mp4, jstr);
                            JsonData jsegs = J2["segs"]["mp4"];
                            string k2 = "";
                            // When rows already exist, mp4 contributes only durations, matched to
                            // rows by position; its own file ids and keys are not used.
                            if (list.Count > 0)
                            {
                                for (int i = 0; i < list.Count; i++)
                                {
                                    // Rows beyond the mp4 segment count get "0"; mp4 segments
                                    // beyond the existing row count are dropped.
                                    if (i < jsegs.Count)
                                    {
                                        ftime_mp4 = jsegs[i]["seconds"].ToString();
                                    }
                                    else
                                    {
                                        ftime_mp4 = "0";
                                    }
                                    list[i] = list[i] + "|" + ftime_mp4;

                                }
                            }
                            else
                            {
                                // With no earlier rows, mp4 builds them itself and writes "0" in
                                // the hd2 column to keep the columns in place.
                                for (int i = 0; i < jsegs.Count; i++)
                                {
                                    ftime_mp4 = jsegs[i]["seconds"].ToString();
                                    k2 = jsegs[i]["k"].ToString();
                                    file_mp4 = file_mp4.Substring(0, 8) + i.ToString("X2") + file_mp4.Substring(10);
                                    squls = host.Replace("/flv/", "/mp4/") + file_mp4 + "?K=" + k2;
                                    list.Add(file_mp4 + "|" + squls + "|0|" + ftime_mp4);
                                }
                            }
                        }

                        if (streamfileids_flv != "")
                        {
                            file_flv = getFileID(streamfileids_flv, jstr);
                            JsonData jsegs = J2["segs"]["flv"];
                            string k2 = "";
                            // The same merge-or-build rule as mp4 applies, appending flv durations
                            // or building rows with two leading zero columns.
                            if (list.Count > 0)
                            {
                                for (int i = 0; i < list.Count; i++)
                                {
                                    if (i < jsegs.Count)
                                    {
                                        ftime_flv = jsegs[i]["seconds"].ToString();
                                    }
                                    else
                                    {
                                        ftime_flv = "0";
                                    }
                                    list[i] = list[i] + "|" + ftime_flv;
                                }
                            }
                            else
                            {
                                for (int i = 0; i < jsegs.Count; i++)
                                {
                                    ftime_flv = jsegs[i]["seconds"].ToString();
                                    k2 = jsegs[i]["k"].ToString();
                                    file_flv = file_flv.Substring(0, 8) + i.ToString("X2") + file_flv.Substring(10);
                                    squls = host + file_flv + "?K=" + k2;
                                    list.Add(file_flv + "|" + squls + "|0|0|" + ftime_flv);
                                }
                            }


                        }


                    }
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 取列表
        /// </summary>
        public bool GetUrl(string videoid, ref List<string> list)
        {
            // Like GetUrltime, but each quality contributes a duration and a size, so a complete
            // row is fileid|path|hd2 s|hd2 size|mp4 s|mp4 size|flv s|flv size.
            try
            {
                string url = GetVideoInfo(string.Format("http://v.youku.com/player/getPlayList/VideoIDS/{0}", videoid));
                if (url == "" || url == "error")
                {
                    return false;
                }
                else
                {
                    JsonData jd = JsonMapper.ToObject(url);
                    JsonData js = jd["data"];
                    list = new List<string>();
                    foreach (JsonData J2 in js)
                    {
                        string jstr;
                        jstr = J2["seed"].ToString();
                        string sey1 = (string)J2["key1"];
                        string sey2 = (string)J2["key2"];
                        JsonData js_f = J2["streamfileids"];
                        string streamfileids_hd2 = "";
                        string streamfileids_mp4 = "";
                        string streamfileids_flv = "";
                        string file_hd2 = "";
                        string file_mp4 = "";
                        string file_flv = "";

                        string host = "/player/getFlvPath/sid/00_00/st/flv/fileid/";
                        string squls;
                        string ftime_hd2 = "0";
                        string ftime_mp4 = "0";
                        string ftime_flv = "0";
                        string fsize_hd2 = "0";
                        string fsize_mp4 = "0";
                        string fsize_flv = "0";
                        try
                        {
                            streamfileids_hd2 = J2["streamfileids"]["hd2"].ToString();
                        }
                        catch
                        {
                        }
                        try
                        {
                            streamfileids_mp4 = J2["streamfileids"]["mp4"].ToString();
                        }
                        catch
                        {
                        }
                        try
                        {
                            streamfileids_flv = J2["streamfileids"]["flv"].ToString();
                            // An flv stream id shorter than 80 characters skips the whole data
                            // entry, hd2 and mp4 included; a missing flv key throws first and is
                            // caught, so it does not skip.
                            if (streamfileids_flv.Length < 80)
                            {
                                continue;
                            }
                        }
                        catch
                        {
                        }

                        if (streamfileids_hd2 != "")
                        {
                            file_hd2 = getFileID(streamfileids_hd2, jstr);
                            JsonData jsegs = J2["segs"]["hd2"];
                            string k2 = "";
                            for (int i = 0; i < jsegs.Count; i++)
                            {
                                ftime_hd2 = jsegs[i]["seconds"].ToString();
                                fsize_hd2 = jsegs[i]["size"].ToString();
                                k2 = jsegs[i]["k"].ToString();
                                file_hd2 = file_hd2.Substring(0, 8) + i.ToString("X2") + file_hd2.Substring(10);
                                squls = host + file_hd2 + "?K=" + k2;
                                // Rows built here are the reference list; later qualities attach
                                // their columns to them by index.
                                list.Add(file_hd2 + "|" + squls + "|" + ftime_hd2 + "|" + fsize_hd2);
                            }
                        }


                        if (streamfileids_mp4 != "")
                        {
                            file_mp4 = getFileID(streamfileids_mp4, jstr);
                            JsonData jsegs = J2["segs"]["mp4"];
                            string k2 = "";
                            // Existing rows get the mp4 duration and size at the same segment
                            // index, or "0|0" when mp4 has fewer segments.
                            if (list.Count > 0)
                            {
                                for (int i = 0; i < list.Count; i++)
                                {
                                    if (i < jsegs.Count)
                                    {
                                        ftime_mp4 = jsegs[i]["seconds"].ToString();
                                        fsize_mp4 = jsegs[i]["size"].ToString();
                                    }
                                    else
                                    {
                                        ftime_mp4 = "0";
                                        fsize_mp4 = "0";
                                    }

                                    list[i] = list[i] + "|" + ftime_mp4 + "|" + fsize_mp4;
                                }
                            }
                            else
                            {
                                for (int i = 0; i < jsegs.Count; i++)
                                {
                                    ftime_mp4 = jsegs[i]["seconds"].ToString();
                                    fsize_mp4 = jsegs[i]["size"].ToString();
                                    k2 = jsegs[i]["k"].ToString();
                                    file_mp4 = file_mp4.Substring(0, 8) + i.ToString("X2") + file_mp4.Substring(10);
                                    squls = host.Replace("/flv/", "/mp4/") + file_mp4 + "?K=" + k2;
                                    // Rows created from mp4 get "0|0" placeholders for the absent
                                    // hd2 columns so every row keeps the same column order.
                                    list.Add(file_mp4 + "|" + squls + "|0|0|" + ftime_mp4 + "|" + fsize_mp4);
                                }
                            }
                        }
                        else
                        {
                            // Without an mp4 stream, existing rows still get two placeholder
                            // columns so the flv columns land in the last two positions; on an
                            // empty list this does nothing.
                            for (int i = 0; i < list.Count; i++)
                            {
                                list[i] = list[i] + "|0|0";
                            }
                        }

                        if (streamfileids_flv != "")
                        {
                            file_flv = getFileID(streamfileids_flv, jstr);
                            JsonData jsegs = J2["segs"]["flv"];
                            string k2 = "";
                            if (list.Count > 0)
                            {
                                for (int i = 0; i < list.Count; i++)
                                {
                                    if (i < jsegs.Count)
                                    {
                                        ftime_flv = jsegs[i]["seconds"].ToString();
                                        fsize_flv = jsegs[i]["size"].ToString();
                                    }
                                    else
                                    {
                                        ftime_flv = "0";
                                        fsize_flv = "0";
                                    }

                                    list[i] = list[i] + "|" + ftime_flv + "|" + fsize_flv;
                                }
                            }
                            else
                            {
                                for (int i = 0; i < jsegs.Count; i++)
                                {
                                    ftime_flv = jsegs[i]["seconds"].ToString();
                                    fsize_flv = jsegs[i]["size"].ToString();
                                    k2 = jsegs[i]["k"].ToString();
                                    file_flv = file_flv.Substring(0, 8) + i.ToString("X2") + file_flv.Substring(10);
                                    squls = host + file_flv + "?K=" + k2;
                                    // When flv alone builds the rows, four zero placeholders stand
                                    // in for hd2 and mp4.
                                    list.Add(file_flv + "|" + squls + "|0|0|0|0|" + ftime_flv + "|" + fsize_flv);
                                }
                            }


                        }


                    }
                    // True means the JSON parsed, even if no quality produced a row.
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
        #endregion
        #region 腾讯
        /// <summary>
        /// Resolves a QQ video id to one URL per piece: getinfo supplies the format, base URLs and
        /// piece count, then getkey supplies a key for each file name.
        /// </summary>
        public bool GetUrlQQ(string vids, ref List<string> list)
        {
            try
            {
                string url = GetVideoInfo(string.Format("http://vv.video.qq.com/getinfo?otype=json&vids={0}", vids));
                string qqdata = "";
                if (url == "" || url == "error")
                {
                    return false;
                }
                else
                {
                    // The response is a JavaScript assignment; removing the "QZOutputJson=" prefix
                    // and trailing ';' leaves plain JSON.
                    qqdata = url.Replace("QZOutputJson=", "");
                    url = qqdata.TrimEnd(new char[] { ';' });
                    list = new List<string>();

                    JsonData jd = JsonMapper.ToObject(url);
                    JsonData jstr = jd["fl"]["fi"];
                    string js_fi = "";
                    string js_name = "";
                    // With more than two formats the third entry's id is used and the name is
                    // fixed to "mp4"; otherwise the first entry supplies both.
                    if (jstr.Count > 2)
                    {
                        js_fi = jstr[2]["id"].ToString();
                        js_name = "mp4";
                    }
                    else
                    {
                        js_fi = jstr[0]["id"].ToString();
                        js_name = jstr[0]["name"].ToString();
                    }

                    string js_co = "";

                    // Only 5-character format ids produce a piece code from characters 2 to 4:
                    // "11203" gives "p1203" because its second character is '1', while "10203"
                    // gives "p203".
                    if (js_fi.Length == 5)
                    {
                        if (js_fi.Substring(1, 1) == "1")
                        {
                            js_co = "p1" + js_fi.Substring(2, 3);
                        }
                        else
                        {
                            js_co = "p" + js_fi.Substring(2, 3);
                        }


                    }

                    JsonData js = jd["vl"]["vi"];
                    string jstr_url = "";
                    string vurl = "";
                    List<string> urlList = new List<string>();
                    int fc = 0;
                    // Scans every child of every "vi" entry; for a JSON object, Count is its
                    // number of properties and an integer index reads them by position.
                    for (int i = 0; i < js.Count; i++)
                    {

                        for (int j = 0; j < js[i].Count; j++)
                        {
                            if (js[i][j].IsObject)
                            {
                                JsonData js_vi = js[i][j];
                                try
                                {
                                    // A missing or non-numeric "fc" keeps the previous count,
                                    // starting from 0.
                                    fc = int.Parse(js_vi["fc"].ToString());
                                }
                                catch
                                {

                                }

                                try
                                {
                                    jstr_url = js_vi["ui"][0]["url"].ToString();
                                    urlList.Add(jstr_url);
                                    // Exactly five base URLs are read from "ui"; if fewer exist
                                    // the read throws part-way, keeping those already added, and
                                    // the scan moves on to the next child.
                                    for (int k = 1; k < 5; k++)
                                    {
                                        jstr_url = js_vi["ui"][k]["url"].ToString();
                                        urlList.Add(jstr_url);
                                    }

                                    // A successful read of all five ends the inner loop only;
                                    // later "vi" entries are still scanned.
                                    break;
                                }
                                catch
                                {

                                }

                            }
                        }
                    }

                    // An empty value means no object yielded a base URL, so no download address
                    // can be built.
                    if (jstr_url == "")
                    {
                        return false;
                    }

                    url = "";
                    // Pieces are fetched only when a piece code exists and the count is positive;
                    // otherwise the single-file branch runs.
                    if (js_co != "" && fc>0)// 有分片
                    {
                        for (int i = 1; i <= fc; i++)
                        {
                            // Piece numbers are 1-based and go into the file name as
                            // vid.code.number.name, for example vid.p203.1.mp4.
                            url = GetVideoInfo(string.Format("http://vv.video.qq.com/getkey?otype=json&vid={0}&filename={1}.{2}.{3}.{4}&format={5}", vids, vids, js_co, i, js_name, js_fi));
                            if (url == "" || url == "error")
                            {
                                return false;
                            }
                            // A reply without "key" is retried once with the other container name,
                            // and the switched name stays for the remaining pieces.
                            if (url.IndexOf("key") < 0)
                            {
                                if (js_name == "mp4")
                                {
                                    js_name = "flv";
                                }
                                else
                                {
                                    js_name = "mp4";
                                }
                                url = GetVideoInfo(string.Format("http://vv.video.qq.com/getkey?otype=json&vid={0}&filename={1}.{2}.{3}.{4}&format={5}", vids, vids, js_co, i, js_name, js_fi));
                            }

                            qqdata = url.Replace("QZOutputJson=", "");
                            url = qqdata.TrimEnd(new char[] { ';' });
                            jd = JsonMapper.ToObject(url);
                            jstr_url = jd["key"].ToString();

                            if (jstr_url == "")
                            {
                                return false;
                            }
                            // Each base URL is probed with HEAD and the first with a non-zero size
                            // is kept; if none answers, the last one tried is still added.
                            foreach (string item in urlList)
                            {
                                url = item + vids + "." + js_co + "." +i.ToString()+ "." + js_name + "?vkey=";
                                url = url + jstr_url;
                                // A missing Content-Length yields ulong.MaxValue rather than 0, so
                                // such a server is accepted here.
                                if (GetHTTPFileSize(url) != 0)
                                {
                                    break;
                                }
                            }
                            list.Add(url);
                        }

                        if (list.Count != fc)
                        {
                            return false;
                        }

                    }
                    else
                    {
                        // The single-file URL uses the last base URL read during the scan,
                        // followed by vid.name and the key.
                        vurl = jstr_url + vids + "." + js_name + "?vkey=";
                        url = GetVideoInfo(string.Format("http://vv.video.qq.com/getkey?otype=json&vid={0}&filename={1}.{2}&format={3}", vids, vids, js_name, js_fi));
                        if (url == "" || url == "error")
                        {
                            return false;
                        }
                        qqdata = url.Replace("QZOutputJson=", "");
                        url = qqdata.TrimEnd(new char[] { ';' });
                        jd = JsonMapper.ToObject(url);
                        jstr_url = jd["key"].ToString();
                        if (jstr_url == "")
                        {
                            return false;
                        }

                        vurl = vurl + jstr_url;
                        list.Add(vurl);
                    }


                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
        #endregion
        #region 乐视网
        /// <summary>
        /// 乐视网
        /// </summary>
        public bool GetUrlletv(string vids, ref List<string> list)
        {
            // Resolves a letv id through two requests: the XML profile gives dispatch URLs, and
            // fetching one of those with format=1 returns JSON whose "location" is the media
            // address.
            try
            {
                string url = GetVideoInfo(string.Format("http://www.letv.com/v_xml/{0}.xml", vids));
                if (url == "" || url == "error")
                {
                    return false;
                }
                // 18 is the length of "<playurl><![CDATA[", so the text starts right after that
                // marker and is cut at "></playurl>" before JSON parsing.
                url = url.Substring(url.IndexOf("<playurl><![CDATA[") + 18);
                url = url.Substring(0, url.IndexOf("></playurl>"));
                list = new List<string>();
                JsonData jd = JsonMapper.ToObject(url);
                JsonData jstr = jd["dispatch"];
                JsonData jstrurl;
                // The "1300" dispatch entry is preferred, then "1000", then "350"; a lookup that
                // throws falls through to the next key.
                try
                {
                    jstrurl = jstr["1300"];
                }
                catch
                {
                    try
                    {
                        jstrurl = jstr["1000"];
                    }
                    catch
                    {
                        jstrurl = jstr["350"];
                    }

                }

                // The first element of the chosen entry is the URL; backslash escapes are removed
                // before use.
                string vurl = jstrurl[0].ToString();
                vurl = vurl.Replace("\\", "");
                vurl = vurl + "&format=1";
                url = GetVideoInfo(vurl);
                if (url == "" || url == "error")
                {
                    return false;
                }
                jd = JsonMapper.ToObject(url);
                // "location" holds the final address, again with backslashes stripped.
                vurl = jd["location"].ToString();
                vurl = vurl.Replace("\\", "");
                list.Add(vurl);

                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion
        #region 酷6
        /// <summary>
        /// 取跳转后的地址
        /// </summary>
        public static string GetHTTPFileUrl(string sURL)
        {
            // Returns the final address after any redirects followed by the request, or "" when
            // the request fails.
            string url="";
            try
            {
                HttpWebRequest objWebRequest = (HttpWebRequest)HttpWebRequest.Create(sURL);
                objWebRequest.Timeout = 100000;
                HttpWebResponse objWebResponse = (HttpWebResponse)objWebRequest.GetResponse();
                // ResponseUri reflects the address that actually answered rather than the one
                // requested.
                url = objWebResponse.ResponseUri.ToString();
                objWebResponse.Close();
            }
            catch
            {
            }
            return url;
        }

        /// <summary>
        /// 酷6
        /// </summary>
        public bool GetUrlku6(string vids, ref List<string> list)
        {
            try
            {
                // ku6 returns JSON whose data.f field is a comma-separated list of segment
                // addresses.
                string html = GetVideoInfo(string.Format("http://v.ku6.com/fetch.htm?t=getVideo4Player&vid={0}", vids));
                if (html == "" || html == "error")
                {
                    return false;
                }
                list = new List<string>();
                JsonData jd = JsonMapper.ToObject(html);
                JsonData jstr = jd["data"];
                string jstr_URl = jstr["f"].ToString();
                // Blank pieces, such as the one after a trailing comma, are skipped.
                foreach (string i in jstr_URl.Split(new char[] { ',' }))
                {
                    if (i.Trim() != "")
                    {
                        // Each address is replaced by its redirect target; a failed lookup adds ""
                        // to the list instead of stopping.
                        jstr_URl = GetHTTPFileUrl(i);
                        list.Add(jstr_URl);
                    }

                }

                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
        #region flvcd
        /// <summary>
        /// Reads flvcd tagged text and fills list with one URL per part, placed by part number; the
        /// list must be non-null.
        /// </summary>
        private void GetUrlFromInfo(string info, string host, ref List<string> list)
        {
            string uri = "";
            string fileid = "";
            string url = "";
            // Both tags are three characters long, which the +3 below relies on; iqiyi text uses
            // "<C>" instead of "<U>".
            string flname = "<U>";
            if (host.IndexOf("iqiyi.com") >= 0)
            {
                flname = "<C>";
            }
            while (true)
            {
                if (info.IndexOf(flname) < 0)
                {
                    break;
                }
                // Each pass consumes the text up to the current tag, so the loop ends once no tag
                // remains.
                info = info.Substring(info.IndexOf(flname) + 3);
                uri = info.Substring(0, info.IndexOf("\n"));
                if (host.IndexOf("iqiyi.com") >= 0)
                {
                    // For iqiyi the tagged value is itself a JSON address, and its "l" field
                    // becomes the part URL.
                    url = GetVideoInfo(uri);
                    JsonData jstr = JsonMapper.ToObject(url);
                    uri = jstr["l"].ToString();

                }
                else if (host.IndexOf("sohu.com") >= 0)
                {
                    if (uri.IndexOf("?") < 0)
                    {
                        uri = uri.Replace("&", "?");
                        url = uri.Substring(uri.IndexOf("://") + 3);
                        url = url.Substring(url.IndexOf("/") + 1);
                        url = url.Substring(0, url.IndexOf("?"));
                        uri = uri.Replace(url, "");
                    }
                }
                else if (host.IndexOf("letv.com") >= 0)
                {
                    // letv URLs carry the real path Base64-encoded and are rebuilt by
                    // GetURlFromBase64.
                    uri = GetURlFromBase64(uri);
                }

                // "<EXPLODEID>" is 11 characters; the line after it is the 1-based part number.
                if (info.IndexOf("<EXPLODEID>") > 0)
                {
                    info = info.Substring(info.IndexOf("<EXPLODEID>") + 11);
                    fileid = info.Substring(0, info.IndexOf("\n"));
                }
                else
                {
                    // Without a part number, "<AE>" (4 characters) must be followed by "1"; any
                    // other value clears the list and stops.
                    info = info.Substring(info.IndexOf("<AE>") + 4);
                    fileid = info.Substring(0, info.IndexOf("\n"));
                    if (fileid != "1")
                    {
                        list.Clear();
                        break;
                    }
                }
                // A duplicate URL is ignored; otherwise one slot is added and the URL stored at
                // part number minus one.
                if (list.Contains(uri) != true)
                {
                    list.Add("");
                    // Parts must arrive as 1, 2, 3 … in order: on an empty list part 2 would index
                    // past the end, throw, and make GetUrlqiyi return false.
                    list[int.Parse(fileid) - 1] = uri;
                }


            }
        }
        /// <summary>
        /// Walks another quality's flvcd text and appends "|name" to the row with the same part
        /// number, so it needs the rows GetUrlFromInfo already built.
        /// </summary>
        private void GetFileNameFromInfo(string info, string host, ref List<string> list)
        {
            string uri = "";
            string fileid = "";
            string flname = "<U>";
            if (host.IndexOf("iqiyi.com") >= 0)
            {
                flname = "<C>";
            }
            while (true)
            {

                if (info.IndexOf(flname) < 0)
                {
                    break;
                }
                info = info.Substring(info.IndexOf(flname) + 3);
                uri = info.Substring(0, info.IndexOf("\n"));

                uri = uri.Substring(uri.LastIndexOf("/") + 1);
                uri = uri.Substring(0, uri.LastIndexOf("."));

                if (info.IndexOf("<EXPLODEID>") > 0)
                {
                    info = info.Substring(info.IndexOf("<EXPLODEID>") + 11);
                    fileid = info.Substring(0, info.IndexOf("\n"));
                }
                else
                {
                    info = info.Substring(info.IndexOf("<AE>") + 4);
                    fileid = info.Substring(0, info.IndexOf("\n"));
                    if (fileid != "1")
                    {
                        list.Clear();
                        break;
                    }
                }

                // A part number beyond the existing rows throws, which GetUrlqiyi reports as
                // false.
                list[int.Parse(fileid) - 1] = list[int.Parse(fileid) - 1].ToString() + "|" + uri;

            }
        }
        private string GetURlFromBase64(string url)
        {
            string urlstr = url.ToString();
            urlstr = urlstr.Substring(0, urlstr.IndexOf("?"));
            urlstr = urlstr.Substring(urlstr.LastIndexOf("/") + 1);

            // A URL without '?' or with invalid Base64 throws here and is caught by GetUrlqiyi.
            byte[] outbytes = Convert.FromBase64String(urlstr);
            string str = "";
            // Encoding.Default uses the system's default code page, so non-ASCII bytes depend on
            // the machine.
            str = Encoding.Default.GetString(outbytes);
            str = "http://g3.letv.cn/" + str + url.Substring(url.IndexOf("?"));

            return str;

        }
        /// <summary>
        /// 走flvcd规则
        /// </summary>
        public bool GetUrlqiyi(string html, ref List<string> list)
        {
            // Asks flvcd for the high-quality parse of the page address and fills list with part
            // URLs; list must already exist because it is not created here.
            string lpdata = "";
            string lpdata1 = "";
            try
            {
                lpdata = GetVideoInfo(string.Format("http://www.flvcd.com/interface/parsem-flvcd.php?url={0}&format=high", html));
                lpdata = lpdata.Substring(lpdata.IndexOf("<QX>") + 4);
                lpdata1 = lpdata.Substring(0, lpdata.IndexOf("\n"));
                // The line after "<QX>" names the quality flvcd actually returned; anything other
                // than high yields URLs only.
                if (lpdata1.Trim() != "high")
                {
                    GetUrlFromInfo(lpdata, html, ref list);
                }
                else
                {
                    GetUrlFromInfo(lpdata, html, ref list);
                    // When high was available, the normal and super parses are requested too, and
                    // each whose quality line matches appends its file names, giving rows like
                    // url|normal name|super name.
                    lpdata = GetVideoInfo(string.Format("http://www.flvcd.com/interface/parsem-flvcd.php?url={0}&format=normal", html));
                    lpdata = lpdata.Substring(lpdata.IndexOf("<QX>") + 4);
                    lpdata1 = lpdata.Substring(0, lpdata.IndexOf("\n"));
                    if (lpdata1.Trim() == "normal")
                    {

                        GetFileNameFromInfo(lpdata, html, ref list);
                    }

                    lpdata = GetVideoInfo(string.Format("http://www.flvcd.com/interface/parsem-flvcd.php?url={0}&format=super", html));
                    lpdata = lpdata.Substring(lpdata.IndexOf("<QX>") + 4);
                    lpdata1 = lpdata.Substring(0, lpdata.IndexOf("\n"));

                    if (lpdata1.Trim() == "super")
                    {
                        GetFileNameFromInfo(lpdata, html, ref list);
                    }
                }
                // True only means no exception; an empty list or one cleared during parsing is
                // still reported as success.
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
        #region 1905
        /// <summary>
        /// Reads a 1905 XML profile and appends every item's url attribute to list, which must
        /// already exist.
        /// </summary>
        public bool GetUrl1905(string vids, ref List<string> list)
        {
            try
            {
                string lpdata = "";
                string fff = ""; 
                // The path uses the first and second characters of the id, so "123456" gives
                // /vod/1/2/123456_1.xml; an id shorter than two characters throws and returns
                // false.
                lpdata = GetVideoInfo(string.Format("http://static.m1905.com/profile/vod/{0}/{1}/{2}_1.xml", vids.Substring(0, 1), vids.Substring(1, 1), vids));
                while (true)
                {
                    if (lpdata.IndexOf("<item id=") < 0)
                    {
                        break;
                    }
                    // The 10 skipped characters are "<item id=" plus its opening quote, and the 6
                    // below are " url=" plus its quote, so each value is read up to the closing
                    // quote.
                    lpdata = lpdata.Substring(lpdata.IndexOf("<item id=") + 10);
                    lpdata = lpdata.Substring(lpdata.IndexOf(" url=") + 6);
                    fff = lpdata.Substring(0, lpdata.IndexOf("\""));
                    list.Add(fff);

                }

                // A failed download returns "error", which holds no item, so the method still
                // returns true with nothing added.
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

    }
}
