namespace ImportProgram
{
    /// <summary>
    /// 数据库连接类（导入时创建，未使用）
    /// </summary>
    public class connVGDB
    {
    }
}
