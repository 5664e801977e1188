/*
 * Reports usage for each local drive as XML and matches the drives against the diskInfo table. The
 * table's rows are first copied into a DataTable keyed by diskName. The drives are then listed by
 * calling System.IO.DriveInfo.GetDrives through reflection. A ready drive whose first letter
 * matches a row emits <diskInfo> with the stored isClean value, and that row is removed. A ready
 * drive with no matching row emits <diskInfo_>. Rows still left at the end emit <diskInfo_error>.
 * Sessions that are not admin get only a result/msg element, and the output is gb2312.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;      //ArrayList和Hashtable命名空间
using System.Diagnostics;   //Performance Counter命名空间
using System.Reflection;    //Assembly，MethodInfo ,ConstructorInfo, PropertyInfo命名空间
using System.IO;    //File和TextReader命名空间
using System.Text;  //StringBuilder命名空间

using System.Data;

public partial class getDiskInfo2 : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

        //先拼接到xml节点
        string xmlmsg = "<?xml version='1.0' encoding='gb2312'?><root>";
        // These are reset at the start of each drive, so a drive that is not ready reports zeros
        // rather than the previous drive's figures.
        long availableFreeSpace = 0;    //可用空间
        long totalSpace = 0;    //总空间
        double use_float = 0;

        if (Session["adminLogin"] != null && Session["adminLogin"].ToString() == "yes")
        {
            LanbeDexConnMySqlDB conn = new LanbeDexConnMySqlDB();
            //添加是否清除得的项目entityFile要清楚
            DataTable trueTable = new DataTable("diskInfo_DB");
            trueTable.Columns.Add("diskName", typeof(string));
            trueTable.Columns.Add("isClean", typeof(bool));
            trueTable.Columns["diskName"].Unique = true;
            // The primary key is what lets Rows.Find look up a drive letter. A duplicate diskName
            // coming from the database makes Rows.Add throw, and nothing here catches that.
            trueTable.PrimaryKey = new DataColumn[] { trueTable.Columns["diskName"] };

            DataSet dsdiskinfo = conn.getMySqlDataSet("select * from diskInfo");

            string diskNameStr = "";
            string thediskInfoStr = "";
            bool isClean = true;
            for (int k = 0; k < dsdiskinfo.Tables[0].Rows.Count; k++)
            {
                //添加每一行
                diskNameStr = dsdiskinfo.Tables[0].Rows[k]["diskName"].ToString();
                // Convert.ToBoolean accepts a bool, a number (nonzero means true) or the string
                // "True"/"False". A NULL value throws InvalidCastException, and this point is
                // outside any try.
                isClean = Convert.ToBoolean(dsdiskinfo.Tables[0].Rows[k]["isClean"]);

                DataRow dr;
                dr = trueTable.NewRow();
                dr["diskName"] = diskNameStr;
                dr["isClean"] = isClean;
                trueTable.Rows.Add(dr);
            }

            DataRow findRow = null;

            // Type.GetType resolves this name without an assembly qualifier because DriveInfo is
            // in mscorlib. GetDrives is static, so Invoke takes a null target and no arguments and
            // returns a DriveInfo[].
            Type driveInfoType = Type.GetType("System.IO.DriveInfo");
            MethodInfo mi = driveInfoType.GetMethod("GetDrives");
            object obj = mi.Invoke(null, null);

            string theVolumeLabel = string.Empty;
            string theDriveFormat = string.Empty;

            string thediskIDStr;
            foreach (object o in (IEnumerable)obj)
            {
                // An exception on one drive skips only that drive. If the drive was configured,
                // its row is left in the table and is later reported as diskInfo_error.
                try
                {
                    //判断是否就绪
                    PropertyInfo[] pis = driveInfoType.GetProperties();
                    // IsReady is read first because VolumeLabel, DriveFormat, TotalFreeSpace and
                    // TotalSize throw on a drive that is not ready, such as an empty optical
                    // drive. Name and DriveType are safe to read in either state.
                    bool isReady = (bool)driveInfoType.GetProperty("IsReady").GetValue(o, null);

                    theVolumeLabel = string.Empty;
                    theDriveFormat = string.Empty;

                    diskNameStr = "";
                    use_float = 0;
                    availableFreeSpace = 0;
                    totalSpace = 0;

               
                    foreach (PropertyInfo proInfo in pis)
                    {
                        switch (proInfo.Name)
                        {
                            case "Name":
                                diskNameStr = (string)proInfo.GetValue(o, null);
                                break;
                            case "VolumeLabel":
                                if (isReady) theVolumeLabel = (string)proInfo.GetValue(o, null);
                                break;
                            case "DriveFormat":
                                if (isReady)
                                {
                                    theDriveFormat = (string)proInfo.GetValue(o, null);
                                }
                                break;
                            case "DriveType":
                                // This holds the DriveType enum name, for example "Fixed".
                                thediskInfoStr = proInfo.GetValue(o, null).ToString();
                                break;

                            #region
                            case "TotalFreeSpace":
                                // TotalFreeSpace is all free space on the volume and ignores
                                // per-user quotas, unlike AvailableFreeSpace.
                                if (isReady) availableFreeSpace = (long)proInfo.GetValue(o, null);
                                break;
                            case "TotalSize":
                                if (isReady) totalSpace = (long)proInfo.GetValue(o, null);
                                break;
                           #endregion
                        }
                    }

                    if (isReady)
                    {
                        // Produces a value like "[NTFS]-Fixed".
                        thediskIDStr = string.Format("[{0}]-{1}", theDriveFormat, thediskInfoStr);
                        // The division is done on longs, so the result is truncated before it is
                        // stored in the double. For example, total 300 and free 100 give
                        // 200*100/300 = 66, not 66.67. A total of 0 throws DivideByZeroException,
                        // and the catch swallows it.
                        use_float = (totalSpace - availableFreeSpace) * 100 / totalSpace;

                        // "C:\" becomes "C". Find ignores case by default, so a row stored as "c"
                        // still matches.
                        diskNameStr = diskNameStr.Substring(0, 1);
                        findRow = trueTable.Rows.Find(diskNameStr);


                        if (findRow != null)
                        {
                            isClean = Convert.ToBoolean(findRow["isClean"]);
                            // Removing the matched row means that any rows left after the loop are
                            // configured disks with no ready drive to match.
                            trueTable.Rows.Remove(findRow);

                            xmlmsg += "<diskInfo>";
                            xmlmsg += string.Format("<diskIDStr>{0}</diskIDStr>", thediskIDStr);
                            xmlmsg += string.Format("<diskName>{0}</diskName>", diskNameStr);
                            xmlmsg += string.Format("<isClean>{0}</isClean>", isClean);
                            xmlmsg += string.Format("<usePercent>{0}</usePercent>", use_float);
                            xmlmsg += string.Format("<useSpace>{0}</useSpace>", conn.GetDiskSizeString(totalSpace - availableFreeSpace));
                            xmlmsg += string.Format("<freeSpace>{0}</freeSpace>", conn.GetDiskSizeString(availableFreeSpace));
                            xmlmsg += string.Format("<diskSize>{0}</diskSize>", conn.GetDiskSizeString(totalSpace));
                            xmlmsg += "</diskInfo>";
                        }
                        else
                        {
                            // A drive with no configured row has no isClean value, so this element
                            // leaves it out.
                            xmlmsg += "<diskInfo_>";
                            xmlmsg += string.Format("<diskIDStr>{0}</diskIDStr>", thediskIDStr);
                            xmlmsg += string.Format("<diskName>{0}</diskName>", diskNameStr);
                            xmlmsg += string.Format("<usePercent>{0}</usePercent>", use_float);
                            xmlmsg += string.Format("<useSpace>{0}</useSpace>", conn.GetDiskSizeString(totalSpace - availableFreeSpace));
                            xmlmsg += string.Format("<freeSpace>{0}</freeSpace>", conn.GetDiskSizeString(availableFreeSpace));
                            xmlmsg += string.Format("<diskSize>{0}</diskSize>", conn.GetDiskSizeString(totalSpace));
                            xmlmsg += "</diskInfo_>";
                        }
                    }

                }
                catch (Exception)
                {
                }
            }

            // The leftovers include configured letters that are absent, drives that are not ready,
            // and drives whose reading threw an exception.
            if (trueTable.Rows.Count > 0)
            {
                for (int j = 0; j < trueTable.Rows.Count; j++)
                {
                    xmlmsg += "<diskInfo_error>";
                    xmlmsg += string.Format("<diskName>{0}</diskName>", trueTable.Rows[j]["diskName"].ToString());
                    xmlmsg += "</diskInfo_error>";
                }
            }
        }
        else
        {
            xmlmsg += "<result><msg>操作超时！</msg></result>";
        }

        //xmlmsg 结尾
        xmlmsg += "</root>";

        // Clear discards earlier page output, and End stops processing after the XML has been
        // written, so the response holds only this document.
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gb2312";
        Response.Write(xmlmsg);
        Response.End();
        
    }
}
