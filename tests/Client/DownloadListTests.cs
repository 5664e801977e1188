/*
 * Checks that DownloadMovieInfoBean.ToStrings puts its constructor arguments into list-column
 * order, keeps the file id out of the row, and turns null fields into empty strings.
 */
using FastMovieItem;
using Xunit;

namespace Tests.Client
{
    public class DownloadListTests
    {
        [Fact]
        public void ToStringsFollowsTheListColumnsAndLeavesNoNulls()
        {
            DownloadMovieInfoBean b = new DownloadMovieInfoBean("m1", "片名\\01", "动作片", "700", "350", "2020-01-01", "下载",
                "12K", "A", "7", "f1", "2009", "演员", "大陆");
            // 电影名称, 状态, 类别, 总大小, 完成数, 下载速度, 级别, mh, 上映年代, 存储地址, 主要演员, 地区
            Assert.Equal(new[] { "片名\\01", "下载", "动作片", "700", "350", "12K", "A", "7", "2009", "2020-01-01", "演员", "大陆" }, b.ToStrings());
            Assert.Equal("f1", b.FileId);

            // A waiting entry with nulls for size, count, date, speed, mh and file id; index 7
            // (mh) and index 3 (total size) must come back empty.
            string[] waiting = new DownloadMovieInfoBean("m1", "片名", "动作片", null, null, null, "等待", null, "A", null, null, "2009", "演员", "大陆").ToStrings();
            Assert.Equal("", waiting[7]);
            Assert.Equal("", waiting[3]);
        }
    }
}
