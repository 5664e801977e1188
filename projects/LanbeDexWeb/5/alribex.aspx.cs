/*
 * Builds, on the first load only, an HTML fragment showing the eight newest non-deleted movies,
 * each joined with its class name, and stores it in ViewState under "shijian". Each row becomes a
 * poster link and a title link to turn.aspx. Placard paths that contain backslashes are cut down
 * to their file name under ../pic/. For class IDs 11 and 13, the caption comes from
 * sqlConn.getJishu instead of the class name.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LanbeDexConnMySQLDB;

public partial class _4_alribex : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Postbacks skip the query and keep the "shijian" value stored in ViewState on the first
        // request.
        if (!IsPostBack)
        {
            LanbeDexConnMySqlDB sqlConn = new LanbeDexConnMySqlDB();
            string returnValue = "";
            string movieID = "";
            string movieName = "";
            string movieClassName = "";
            string movieClassID = "";
            string moviePlacard = "";
            bool isAll = false;
            // The join keeps only movies whose class exists. Newest MovieJoinTime comes first, and
            // limit 8 caps the grid at eight entries.
            string moviezixun = "select m.MovieId,m.MoviePlacard,m.moviename,m.movieClassid,m.isAll,mc.movieClassName from movie m,movieClass mc where m.movieClassid=mc.movieClassid and m.IsDelete = false order by m.MovieJoinTime desc limit 8";
            DataSet myDs1 = sqlConn.getMySqlDataSet(moviezixun);

            if (myDs1 != null)
            {
                for (int i = 0; i < myDs1.Tables[0].Rows.Count; i++)
                {
                    movieID = myDs1.Tables[0].Rows[i]["movieID"].ToString();
                    movieName = myDs1.Tables[0].Rows[i]["movieName"].ToString();
                    movieClassName = myDs1.Tables[0].Rows[i]["MovieClassName"].ToString();
                    movieClassID = myDs1.Tables[0].Rows[i]["MovieClassID"].ToString();
                    moviePlacard = myDs1.Tables[0].Rows[i]["MoviePlacard"].ToString();

                    if (moviePlacard.Contains("\\"))
                    {

                        // Only the text after the last backslash is kept, so "D:\img\a.jpg"
                        // becomes "../pic/a.jpg". Paths with no backslash are used as stored.
                        moviePlacard = "../pic/" + moviePlacard.Substring(moviePlacard.LastIndexOf("\\") + 1);
                    }

                    if (movieClassID == "11" || movieClassID == "13")
                    {
                        // isAll is read only for these two classes and is passed to getJishu along
                        // with the id and class.
                        isAll = Convert.ToBoolean(myDs1.Tables[0].Rows[i]["isAll"]);
                        movieClassName = sqlConn.getJishu(movieID, movieClassID, isAll);
                    }


                    returnValue += "<div class=\"mDisplayOne zhanweiW\"><div class=\"picDiv\">";
                    // The name and placard are HtmlEncoded before they go into the title, src and
                    // alt attributes. If the image fails, onerror swaps in images/nopicture.jpg.
                    returnValue += string.Format("<a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" title=\"{1}\" target=\"_blank\"><img src=\"{2}\" alt=\"{3}\" onerror=\"src='images/nopicture.jpg'\" /><span class=\"mTipBottom\">{4}</span></a>",
                                movieID, HttpUtility.HtmlEncode(movieName), HttpUtility.HtmlEncode(moviePlacard), HttpUtility.HtmlEncode(movieName), movieClassName);
                    returnValue += string.Format("</div><span><a target=\"_blank\" href=\"../turn.aspx?movieID={0}\" target=\"_blank\" title=\"{1}\">{2}</a></span></div>",
                            movieID, HttpUtility.HtmlEncode(movieName), HttpUtility.HtmlEncode(movieName));
                }
            }
            else
            {
                // A null data set still stores the key, with an empty string as its value.
                returnValue = "";
            }
            ViewState.Add("shijian", returnValue);
        }
    }

    //-------------------------------------------
    protected new System.Web.Profile.DefaultProfile Profile
    {
        // Exposes the request's profile typed as DefaultProfile by casting Context.Profile.
        get { return ((System.Web.Profile.DefaultProfile)(this.Context.Profile)); }
    }
    protected global::System.Web.HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
}
