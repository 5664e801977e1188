/*
 * Tracks who is online in a DataTable kept in Application state and keyed by UserId, so every
 * request and every OnLine instance shares it. The constructor builds the table on first use
 * together with the "LastRemove" time and the "Removing" flag. CheckOnline adds or refreshes the
 * caller's row and, at most once per REMOVEDIFF seconds, drops rows idle longer than OFFLINEDIFF
 * minutes. checkOnLineInDB runs that sweep at once and then writes the remaining non-guest IDs to
 * the database through users.updateUserOnLine. The other methods read the table or remove a row by
 * key.
 */
using System;
using System.Web;
using System.Data;
 

    public class OnLine
    {
        int OFFLINEDIFF = 5;//系统缓存定时差,滞后于数据库,分钟值
        int REMOVEDIFF = 120;  //系统自动清理缓存的时间间隔,单位秒
        public OnLine()
        {
            // Creates the table only when none exists, so later instances reuse the rows already
            // tracked.
            if (HttpContext.Current.Application["DataTalbeOnline"] == null)
                CashTableInit();						//初始化在线表
        }
        //检查是否上线
        public void CheckOnline(string UserId, string UserName, string LastActiveURL, string UserAddress)
        {
            // The lock spans both the lookup and the insert, so two requests for the same UserId
            // cannot both add a row, which the unique key would reject.
            HttpContext.Current.Application.Lock();
            DataTable TheDataTable = (DataTable)HttpContext.Current.Application["DataTalbeOnline"];
            // Find works because CashTableInit makes UserId the primary key.
            DataRow thedatarow = TheDataTable.Rows.Find(UserId);
            if (thedatarow != null)	//在线表是否存在帐户名相同的记录
            {
                //如果存在,更新记录信息
                thedatarow["LastActiveTime"] = DateTime.Now;
                thedatarow["LastActiveURL"] = LastActiveURL;
            }
            else
            {
                //如果不存在,插入一条新纪录
                DataRow newRow = TheDataTable.NewRow();
                newRow["UserId"] = UserId;
                newRow["UserName"] = UserName;
                newRow["LastActiveTime"] = DateTime.Now;
                newRow["LoginTime"] = DateTime.Now;
                newRow["UserAddress"] = UserAddress;
                newRow["LastActiveURL"] = LastActiveURL;
                TheDataTable.Rows.Add(newRow);
            }

            //定时清除缓存中超时的在线记录
            TimeSpan span = DateTime.Now - Convert.ToDateTime(GetApplication("LastRemove"));
            // Example: LastRemove at 10:00:00 with the time now at 10:02:01 gives 121 seconds,
            // which is over 120, so the sweep runs, provided "Removing" is "n".
            if ((span.TotalSeconds > REMOVEDIFF) && (GetApplication("Removing").ToString() == "n"))
            {
                SetApplication("Removing", "y");
                // Walks backwards so that removing row i does not shift the rows still to be
                // visited.
                for (int i = TheDataTable.Rows.Count - 1; i >= 0; i--)
                {
                    DataRow row = TheDataTable.Rows[i];
                    DateTime time =DateTime.Now;
                    // TryParse sets time to DateTime.MinValue when it fails, so a row whose time
                    // cannot be read counts as idle and is removed.
                    DateTime.TryParse(row["LastActiveTime"].ToString(), out time);
                    if ((DateTime.Now - time).TotalMinutes > OFFLINEDIFF)
                    {
                        TheDataTable.Rows.Remove(row);
                    }
                }
                SetApplication("Removing", "n");
                // LastRemove is stored as text and read back by Convert.ToDateTime in the same
                // culture.
                SetApplication("LastRemove", DateTime.Now.ToString());
            }
            // AcceptChanges commits the added, changed and removed rows, so the table holds no
            // pending row states.
            TheDataTable.AcceptChanges();
            HttpContext.Current.Application["DataTalbeOnline"] = TheDataTable;
            HttpContext.Current.Application.UnLock();
        }
        //获取application每个对象键的值
        private string GetApplication(string apcname)
        {
            // Throws if the key is absent; CashTableInit sets both keys this class reads.
            return HttpContext.Current.Application[apcname].ToString();
        }
        //设置application对象键的值
        public void SetApplication(string apcname, string apcvalue)
        {
            HttpContext.Current.Application[apcname] = apcvalue;
        }
        //缓存数据初始化
        public void CashTableInit()
        {

            // Replaces any existing table, so calling this again empties the online list and
            // restarts the sweep timer.
            DataTable h_dt = new DataTable("OnlineTalbe");
            h_dt.Columns.Add("UserId",typeof(string));
            h_dt.Columns.Add("UserName", typeof(string));
            h_dt.Columns.Add("LastActiveTime", typeof(DateTime));
            h_dt.Columns.Add("LoginTime", typeof(DateTime));
            h_dt.Columns.Add("UserAddress", typeof(string));
            h_dt.Columns.Add("LastActiveURL", typeof(string));
            h_dt.Columns["UserId"].Unique = true;
            h_dt.PrimaryKey = new DataColumn[] { h_dt.Columns["UserId"] };
            HttpContext.Current.Application["DataTalbeOnline"] = h_dt;
            HttpContext.Current.Application["LastRemove"] = DateTime.Now.ToString();
            HttpContext.Current.Application["Removing"] = "n";

        }
        public void checkOnLineInDB()
        {
            DataTable TheDataTable = (DataTable)HttpContext.Current.Application["DataTalbeOnline"];
            DateTime time = DateTime.Now;
            HttpContext.Current.Application.Lock();
            SetApplication("Removing", "y");
            string userIDs = "";
            for (int i = TheDataTable.Rows.Count - 1; i >= 0; i--)
            {
                DataRow row = TheDataTable.Rows[i];
                DateTime.TryParse(row["LastActiveTime"].ToString(), out time);
                 if ((DateTime.Now - time).TotalMinutes > OFFLINEDIFF)
                {
                     TheDataTable.Rows.Remove(row);
                }
                else if (row["UserName"].ToString() != "游客")
                {
                    // Guest rows named "游客" stay in the table but stay out of the list. The IDs
                    // end with a comma, as in "12,34,", and updateUserOnLine skips the empty last
                    // piece.
                    userIDs = userIDs + row["UserId"].ToString()+",";
                }
            }
             
            SetApplication("Removing", "n");
            SetApplication("LastRemove", DateTime.Now.ToString());
            TheDataTable.AcceptChanges();
            HttpContext.Current.Application["DataTalbeOnline"] = TheDataTable;
            HttpContext.Current.Application.UnLock();
            // Runs after UnLock, so the database update does not hold the Application lock.
            users.updateUserOnLine(true, userIDs);
        }
        //检查用户是否在线
        public Boolean isOnLine(string userID)
        {
            DataTable TheDataTable = (DataTable)HttpContext.Current.Application["DataTalbeOnline"];
            DataRow thedatarow = TheDataTable.Rows.Find(userID);
            // A row exists until a sweep or delUserOnLine removes it, so a user idle past
            // OFFLINEDIFF still reads as online until then.
            if (thedatarow == null)
            {
                return false;
            }
            return true;
        }
        //删除在线
        public void delUserOnLine(string userID)
        {
            DataTable TheDataTable = (DataTable)HttpContext.Current.Application["DataTalbeOnline"];
            DataRow thedatarow = TheDataTable.Rows.Find(userID);
            //如果在在线列表中存在该闲客,删掉
            if (thedatarow != null)
            {
                HttpContext.Current.Application.Lock();
                SetApplication("Removing", "y");
                // A row that another request removed after Find is Detached, and removing it again
                // would throw.
                if (thedatarow.RowState != DataRowState.Detached)
                    TheDataTable.Rows.Remove(thedatarow);
                SetApplication("Removing", "n");
                SetApplication("LastRemove", DateTime.Now.ToString());
                TheDataTable.AcceptChanges();
                HttpContext.Current.Application["DataTalbeOnline"] = TheDataTable;
                HttpContext.Current.Application.UnLock();
            }
        }
    }
