public class yanzheng
{
	public yanzheng()
	{
    }
    #region 判断是否为正整数 
    /// <summary>
    /// 判断是否为正整数 
    /// </summary>
    /// <param name="id">要进行判断的字符串</param>
    /// <returns>true or false表示判断的结果</returns>
    public bool zhengshu(string id)
    {
        // Needs one nonzero digit: "007" passes; "0" and empty fail.
        return System.Text.RegularExpressions.Regex.IsMatch(id, @"^[0-9]*[1-9][0-9]*$");
    }
    #endregion 
}
