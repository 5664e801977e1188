/*
 * Lists the machine's Ethernet adapters as GB2312-encoded XML for an admin session and prunes
 * stale adapter records from the networkcardinfo table. Stored rows are first copied into an
 * in-memory DataTable keyed by cardID. Each live Ethernet adapter that has a unicast address is
 * written twice as id and name pairs, then once more in full: under <netCard> with its stored ip
 * and type if a row matches, otherwise under <netCard_> with its live ip. Each matched row is
 * removed from the in-memory table, so the rows that remain are exactly the stored cards with no
 * qualifying live adapter, and those are deleted from the database. Any exception is swallowed,
 * leaving whatever XML was built so far.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;

using LanbeDexSqlDBSitesX;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Security.Cryptography;
using LanbedexServerAppConfig;
public class lanbedexCache_getDB_getNetCardInfo2 : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Declares gb2312, and the Charset set before writing matches it.
        string xmlStr = "<?xml version='1.0' encoding='gb2312'?><root>";
        string ip = "";
        string mask = "";
        string gateway = "";
        string netName = "";
        string dns = "";
        string id = "";
        // The loop variables below are reused, first while copying database rows and then as
        // per-adapter output values.
        int ty = -1;
        // Without an admin session, only a timeout message is returned and no query is run.
        if (Session["adminLogin"] != null && Session["adminLogin"].ToString() == "yes")
        {
            // The empty catch below covers both the database reads and the adapter enumeration. On
            // any failure, the XML built up to that point is still closed and sent.
            try
            {
                LanbeDexConnMySqlDB conn = new LanbeDexConnMySqlDB();
                // The primary key on cardID is what lets Rows.Find look up a live adapter by its
                // Id. A duplicate cardID in the database makes Rows.Add throw, which ends the
                // listing through the empty catch.
                DataTable dt = new DataTable("netCardInfo_DB");
                dt.Columns.Add("cardID", typeof(string));
                dt.Columns.Add("type", typeof(int));
                dt.Columns.Add("ip", typeof(string));
                dt.Columns["cardID"].Unique = true;
                dt.PrimaryKey = new DataColumn[] { dt.Columns["cardID"] };
                DataSet dataSetOrder = conn.getMySqlDataSet("select * from networkcardinfo");
                for (int i = 0; i < dataSetOrder.Tables[0].Rows.Count; i++)
                {
                    id = dataSetOrder.Tables[0].Rows[i]["cardID"].ToString();
                    // The stored type is copied as an integer, and the stored ip replaces the live
                    // address for matched cards.
                    ty = Convert.ToInt16(dataSetOrder.Tables[0].Rows[i]["type"]);
                    ip = dataSetOrder.Tables[0].Rows[i]["ip"].ToString();
                    DataRow dr = dt.NewRow();
                    dr["cardID"] = id;
                    dr["type"] = ty;
                    dr["ip"] = ip;
                    dt.Rows.Add(dr);
                }

                DataRow findDr = null;
                NetworkInterface[] niArr = NetworkInterface.GetAllNetworkInterfaces();

                // Every value is reset to "-" at the start of each adapter, so fields an adapter
                // does not supply show "-" instead of the previous adapter's data.
                foreach (NetworkInterface ni in niArr)
                {
                    ip = "-";
                    mask = "-";
                    gateway = "-";
                    netName = "-";
                    dns = "-";
                    id = "-";
                    // Only Ethernet adapters are listed. Stored rows for adapters of any other
                    // type stay in the table and are deleted at the end.
                    if (ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                    {

                        IPInterfaceProperties ipprop = ni.GetIPProperties();

                        id = ni.Id;
                        netName = ni.Name;
                        // An adapter with no unicast address produces no output, and its stored
                        // row, if any, is deleted.
                        if (ipprop.UnicastAddresses.Count > 0)
                        {
                            // The same id and name are written under two element names, netCard1
                            // and netCard2.
                            xmlStr += "<netCard1>";
                            xmlStr += string.Format("<id>{0}</id>", id);
                            xmlStr += string.Format("<name>{0}</name>",
                                netName);
                            xmlStr += "</netCard1>";

                            xmlStr += "<netCard2>";
                            xmlStr += string.Format("<id>{0}</id>", id);
                            xmlStr += string.Format("<name>{0}</name>",
                                netName);
                            xmlStr += "</netCard2>";
                            // Prefers an IPv4 address. If the first address contains ':' (IPv6)
                            // and a second exists, the second is used. If the chosen address is
                            // still IPv6, a message asking for an IPv4 address is shown instead.
                            ip = ipprop.UnicastAddresses[0].Address.ToString();

                            if (ipprop.UnicastAddresses.Count > 1)
                            {
                                if (ip.Contains(":"))
                                {
                                    ip = ipprop.UnicastAddresses[1].Address.ToString();
                                }
                            }

                            if (ip.Contains(":"))
                            {
                                ip = "请设置IPV4地址";
                            }

                            // The mask is taken from the same address entry as the reported IP.
                            mask = ipprop.UnicastAddresses[ipprop.UnicastAddresses.Count > 1 && ipprop.UnicastAddresses[0].Address.ToString().Contains(":") ? 1 : 0].IPv4Mask.ToString();
                            // Only the first gateway is reported.
                            if (ipprop.GatewayAddresses.Count > 0)
                            {
                                gateway = ipprop.GatewayAddresses[0].Address.ToString();
                            }

                            // Every DNS server is joined with a trailing '|'; two servers give
                            // "x|y|", and none leaves "-".
                            int dnsCount = ipprop.DnsAddresses.Count;
                            if (dnsCount > 0)
                            {

                                dns = "";
                                for (int j = 0; j < dnsCount; j++)
                                {
                                    dns += (ipprop.DnsAddresses[j].ToString() + "|");
                                }
                            }

                            // For a matched card, the stored ip overrides the live one and the
                            // stored type is added. Removing the row keeps it from being deleted
                            // below.
                            findDr = dt.Rows.Find(id);
                            if (findDr != null)
                            {
                                ip = findDr["ip"].ToString();
                                xmlStr += "<netCard>";
                                xmlStr += string.Format("<id>{0}</id>", id);
                                xmlStr += string.Format("<name>{0}</name>",
                                    netName);
                                xmlStr += string.Format("<subnetMask>{0}</subnetMask>", mask);
                                xmlStr += string.Format("<defaultGateway>{0}</defaultGateway>", gateway);
                                xmlStr += string.Format("<ip>{0}</ip>", ip);
                                xmlStr += string.Format("<ipCount>{0}</ipCount>", ipprop.UnicastAddresses.Count);
                                xmlStr += string.Format("<dns>{0}</dns>", dns);
                                xmlStr += string.Format("<type>{0}</type>", findDr["type"].ToString());
                                xmlStr += "</netCard>";
                                dt.Rows.Remove(findDr);
                            }
                            else
                            {
                                // An unsaved card is reported with its live address and no type
                                // element.
                                xmlStr += "<netCard_>";
                                xmlStr += string.Format("<id>{0}</id>", id);
                                xmlStr += string.Format("<name>{0}</name>",
                                    netName);
                                xmlStr += string.Format("<subnetMask>{0}</subnetMask>", mask);
                                xmlStr += string.Format("<defaultGateway>{0}</defaultGateway>", gateway);
                                xmlStr += string.Format("<ip>{0}</ip>", ip);
                                xmlStr += string.Format("<ipCount>{0}</ipCount>", ipprop.UnicastAddresses.Count);
                                xmlStr += string.Format("<dns>{0}</dns>", dns);
                                xmlStr += "</netCard_>";
                            }
                        }
                    }
                }
                // Rows still in the table belong to stored cards that no listed adapter matched,
                // so they are removed from the database. Quotes in the id are doubled first.
                string sql = "delete from networkcardinfo where cardID='{0}'";
                if (dt.Rows.Count > 0)
                {
                    // Deleting from the database does not change the in-memory table, so the index
                    // loop visits every leftover row.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        conn.excuteSqlStr(string.Format(sql, dt.Rows[i]["cardID"].ToString().Replace("'", "''")));
                    }
                }
            }
            catch
            { }
        }
        else
        {
            // Reply to a missing or expired admin session.
            xmlStr += "<result><msg>操作超时！</msg></result>";
        }
        xmlStr += "</root>";

        // Replaces buffered page output with the XML alone and ends the response.
        Response.Clear();
        Response.ContentType = "text/xml";
        Response.Charset = "gb2312";
        Response.Write(xmlStr);
        Response.End();
    }
}
