/*
 * Answers an admin request with a gb2312 XML list of the machine's Ethernet cards, matching each
 * against the networkcardinfo table. Stored rows go into a DataTable keyed by card ID, and each
 * local Ethernet card with an address is looked up there. Matched cards are written as netCard
 * with the stored IP and type, and unmatched ones as netCard_ with live values. Rows still
 * unmatched after the scan are deleted from the database. Without an admin session, only a timeout
 * message is returned.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net.Sockets;

public partial class lanbedexCache_getDB_getNetCardInfo : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string netinfo = "<?xml version='1.0' encoding='gb2312'?><root>"; 
        string ip = "";
        string mask = "";
        string gateway = "";
        string name = "";
        string dns = "";
        string cardID = "";
        int type = -1;
        // Only a session value of exactly "yes" runs the lookup; everything else gets the timeout
        // message.
        if (Session["adminLogin"] != null && Session["adminLogin"].ToString() == "yes")
        {
            // The empty catch ends processing quietly, so the XML built up to the failure is still
            // closed and sent.
            try
            {
    			LanbeDexConnMySqlDB connMySqlDB=new LanbeDexConnMySqlDB();
                //创建数据库表实例
                System.Data.DataTable dataTable = new System.Data.DataTable("netCardInfo_DB");

                dataTable.Columns.Add("cardID",typeof(string) );
                dataTable.Columns.Add("type",typeof(int) );
                dataTable.Columns.Add("ip",typeof(string) );
                // A duplicate cardID in the database makes Rows.Add throw, which ends processing
                // before any card is listed.
                dataTable.Columns["cardID"].Unique = true;//主键唯一               
                // Rows.Find below needs this primary key to look rows up by card ID.
                dataTable.PrimaryKey = new System.Data.DataColumn[] { dataTable.Columns["cardID"] };//数据表主键为网卡ID
                DataSet ds=connMySqlDB.getMySqlDataSet("select * from networkcardinfo");
                for (int i = 0; i < ds.Tables[0].Rows.Count;i++ )
                {
                    cardID=ds.Tables[0].Rows[i]["cardID"].ToString();
                    type = Convert.ToInt16(ds.Tables[0].Rows[i]["type"]);
                    ip = ds.Tables[0].Rows[i]["ip"].ToString();
                    System.Data.DataRow newRow = dataTable.NewRow();                    //使用System.Data.DataTable的NewRow函数来创建一个新行，以便插入数据表
                    newRow["cardID"]=cardID;
                    newRow["type"]=type;
                    newRow["ip"] = ip;
                    dataTable.Rows.Add(newRow);

                }//end for
                System.Data.DataRow row = null;

                System.Net.NetworkInformation.NetworkInterface[] cards = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();//获取网卡集合
           
                foreach (System.Net.NetworkInformation.NetworkInterface card in cards)
                {
                    // The values are reset for each card so one card's values never carry over
                    // into the next; "-" stays wherever no value is found.
                    ip = "-";
                    mask = "-";
                    gateway = "-";
                    name = "-";
                    dns = "-";
                    cardID = "-";
                    // Only Ethernet cards are checked, so stored rows for other card types stay
                    // unmatched and are deleted at the end.
                    if (card.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Ethernet)             
                    {

                        System.Net.NetworkInformation.IPInterfaceProperties p = card.GetIPProperties();//IP配置信息
                        cardID = card.Id;//网卡guid
                        name = card.Name;//网卡名
                        // A card with no unicast address is skipped entirely, so its stored row is
                        // also deleted later.
                        if (p.UnicastAddresses.Count > 0)//有IP地址
                        {
                            ip = p.UnicastAddresses[0].Address.ToString();//IP地址

                            int addrIndex = 0;
                            // If the first address contains ':' and a second exists, the second is
                            // used. For example, an IPv6 address then an IPv4 address gives index
                            // 1; two IPv6 addresses fall through to the message below.
                            if (p.UnicastAddresses.Count > 1 && ip.Contains(":"))
                            {
                                addrIndex = 1;
                                ip = p.UnicastAddresses[1].Address.ToString();//IP地址
                            }
                            if (ip.Contains(":"))
                            {
                                // An IP still containing ':' is replaced with a message asking for
                                // an IPv4 address to be set.
                                ip = "请设置IPV4地址";

                            }
                            // The mask comes from the same address index the IP was taken from.
                            mask = p.UnicastAddresses[addrIndex].IPv4Mask.ToString();//子网掩码
                            if (p.GatewayAddresses.Count > 0)//有网关地址
                            {
                                gateway = p.GatewayAddresses[0].Address.ToString();//网关地址
                            }
                            int dnsCount = p.DnsAddresses.Count;//dns个数
                            if (dnsCount > 0)
                            {
                                dns = "";
                                for (int i = 0; i < dnsCount; i++)
                                {
                                    // Each server is followed by '|', so servers A and B give
                                    // "A|B|".
                                    dns += p.DnsAddresses[i].ToString() + "|";
                                }
                            }
                            // A found row means the card is already stored; null means it is new.
                            row = dataTable.Rows.Find(cardID);

                            if (row != null)
                            {
                                // The stored IP replaces the live one in the output, while the
                                // mask, gateway and DNS stay live.
                                ip = row["ip"].ToString();
                                netinfo += "<netCard>";
                                netinfo += string.Format("<id>{0}</id>", cardID);
                                netinfo += string.Format("<name>{0}</name>", name);
                                netinfo += string.Format("<subnetMask>{0}</subnetMask>", mask);
                                netinfo += string.Format("<defaultGateway>{0}</defaultGateway>", gateway);
                                netinfo += string.Format("<ip>{0}</ip>", ip);
                                netinfo += string.Format("<dns>{0}</dns>", dns);
                                netinfo += string.Format("<type>{0}</type>", row["type"].ToString());
                                netinfo += "</netCard>";
                                // Removing the matched row leaves only stored cards that no local
                                // card matched.
                                dataTable.Rows.Remove(row);
                            }
                            else
                            {
                                // Unmatched cards use the netCard_ element and carry no type,
                                // since there is no stored row to read one from.
                                netinfo += "<netCard_>";
                                netinfo += string.Format("<id>{0}</id>", cardID);
                                netinfo += string.Format("<name>{0}</name>", name);
                                netinfo += string.Format("<subnetMask>{0}</subnetMask>", mask);
                                netinfo += string.Format("<defaultGateway>{0}</defaultGateway>", gateway);
                                netinfo += string.Format("<ip>{0}</ip>", ip);
                                netinfo += string.Format("<dns>{0}</dns>", dns);
                                netinfo += "</netCard_>";
                            }
                        }//end if
                    }//end if
                }//end foreach
                string sql = "delete from networkcardinfo where cardID='{0}'";

                if (dataTable.Rows.Count > 0)
                {
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        // Each leftover row is deleted by its escaped card ID, one statement per
                        // row.
                        connMySqlDB.excuteSqlStr(string.Format(sql, EscapeSql(dataTable.Rows[i]["cardID"].ToString())));

                    }
                }

            }//end try
            catch
            { 
            
        
            }
        }
        else
        {
            netinfo += "<result><msg>操作超时！</msg></result>";
        }

        // The root is closed on every path, including after a caught exception.
        netinfo += "</root>";
        
		Response.Clear(); 
		Response.ContentType = "text/xml"; 
		Response.Charset="gb2312"; 
		Response.Write(netinfo);
		Response.End();
    }

    private static string EscapeSql(string value)
    {
        // Backslashes and single quotes are doubled so the value stays inside the quoted literal;
        // for example, a'b becomes a''b.
        return value.Replace("\\", "\\\\").Replace("'", "''");
    }
}
