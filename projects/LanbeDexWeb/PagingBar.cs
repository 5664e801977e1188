/*
 * Builds an HTML pager string: first and previous links, a window of page numbers around the
 * current page, then next and last links, all wrapped in one div with the given CSS class. Callers
 * set PageCount, PageIndex, LeftSize and Url through the public fields and then call
 * BuildLinkHtml, which uses link to put a page number into Url's {0}.
 */
using System;
using System.Text;

/// <summary>
/// PagingBar 分页链接：首页、上一页、当前页左右各LeftSize个页码、下一页、尾页
/// </summary>
public class PagingBar
{
    private string cssClass;
    public int LeftSize = 4;
    public int PageCount = 0;
    public int PageIndex = 1;
    /// <summary>
    /// Url must hold a {0} placeholder; with the default "?pageIndex={0}", page 3 gives
    /// href="?pageIndex=3".
    /// </summary>
    public string Url = "?pageIndex={0}";   //{0}为页码

    public PagingBar(string cssClass)
    {
        this.cssClass = cssClass;
    }

    private string link(int page, string text)
    {
        return string.Format("<a href=\"{0}\">{1}</a>", string.Format(Url, page), text);
    }

    public string BuildLinkHtml()
    {
        if (PageCount < 1)
        {
            return "";
        }
        // Clamps the requested page into 1..PageCount, so PageIndex 0 becomes 1, and PageIndex 99
        // with 10 pages becomes 10.
        int index = Math.Max(1, Math.Min(PageIndex, PageCount));
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("<div class=\"{0}\">", cssClass);
        if (index > 1)
        {
            sb.Append(link(1, "首页")).Append(link(index - 1, "上一页"));
        }
        else
        {
            sb.Append("<span class=\"disabled\">首页</span><span class=\"disabled\">上一页</span>");
        }
        // Shows up to LeftSize pages on each side, cut off at both ends; for example, index 6 with
        // LeftSize 4 and PageCount 8 lists pages 2 through 8.
        for (int i = Math.Max(1, index - LeftSize); i <= Math.Min(PageCount, index + LeftSize); i++)
        {
            sb.Append(i == index ? "<span class=\"current\">" + i + "</span>" : link(i, i.ToString()));
        }
        if (index < PageCount)
        {
            sb.Append(link(index + 1, "下一页")).Append(link(PageCount, "尾页"));
        }
        else
        {
            sb.Append("<span class=\"disabled\">下一页</span><span class=\"disabled\">尾页</span>");
        }
        sb.Append("</div>");
        return sb.ToString();
    }
}
