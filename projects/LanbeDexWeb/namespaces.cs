//只在页面的using行中出现的命名空间，没有类型
namespace LanbeDexConnMySQLDB { }
namespace TELVOVEL { }
namespace LanbeDexSqlDBSitesX { }
namespace LanbedexServerAppConfig { }
