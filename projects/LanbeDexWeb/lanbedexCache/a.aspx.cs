/*
 * Writes processor details for the host into the page as HTML lines. Page_Load calls
 * GetSystemProcessorInfo, which chooses a path by platform. On Windows NT it prints environment
 * values and SystemInfo.Cpu fields, then GetSystemProcessorInfo_WMI queries Win32_Processor
 * through System.Management, bound by reflection. On Unix-like platforms
 * GetSystemProcessorInfo_proc parses /proc/cpuinfo. Every line goes straight to Response, so
 * output written before an error stays in the page.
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


public partial class a : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        GetSystemProcessorInfo();
    }

    //获取处理器相关信息（目前支持Windows，Linux，BSD，其它Unix平台）
    private void GetSystemProcessorInfo()
    {
        Response.Write("cpu信息=====================================================<br />");

        // Any exception from either branch ends here with nothing reported, which stops the
        // remaining output without an error line.
        try
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                Response.Write(string.Format("Number of Processors：{0}<br />", Environment.GetEnvironmentVariable("NUMBER_OF_PROCESSORS")));
                Response.Write(string.Format("Processor Id：{0}<br />", Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER")));

                SystemInfo.CpuInfo cpu = SystemInfo.Cpu;    //获取CPU类型，类级别，OEM ID以及Page Size

                Response.Write(string.Format("Processor Type：{0}<br />", cpu.dwProcessorType.ToString()));
                Response.Write(string.Format("Processor Level：{0}<br />", cpu.dwProcessorLevel.ToString()));
                Response.Write(string.Format("Processor OEM Id：{0}<br />", cpu.dwOemId.ToString()));
                Response.Write(string.Format("Page Size：{0}<br />", cpu.dwPageSize.ToString()));

                GetSystemProcessorInfo_WMI();   //调用WMI获取当前CPU频率和负载
            }
            else if (Environment.OSVersion.Platform >= PlatformID.Unix) //Unix即BSD平台
            {
                // PlatformID.Unix is the lowest of the Unix-like enum values, so >= also takes
                // values such as MacOSX; any other platform prints only the header.
                GetSystemProcessorInfo_proc();
            }
        }
        catch (Exception)
        {
        }
    }

    //利用WMI获取当前CPU的频率和负载
    private void GetSystemProcessorInfo_WMI()
    {
        // Binding by reflection lets the page use System.Management without a compile-time
        // reference; if the assembly cannot be loaded, Assembly.Load throws and the caller's empty
        // catch ends the output.
        Assembly asm = Assembly.Load("System.Management, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=B03F5F7F11D50A3A");
        if (null == asm) return;

        Type ManagementObjectSearcherType = asm.GetType("System.Management.ManagementObjectSearcher");  //获取ManagementObjectSearcher类型
        if (null == asm) return;

        // Get with no parameters runs the query; its result is enumerated below through
        // IEnumerable.
        MethodInfo Get_MethodInfo = ManagementObjectSearcherType.GetMethod("Get", new Type[] { });

        ConstructorInfo ManagementObjectSearcherType_Constructor = ManagementObjectSearcherType.GetConstructor(new Type[] { typeof(string) });
        Object searher = ManagementObjectSearcherType_Constructor.Invoke(new object[] { "Select * From Win32_Processor" });
        if (null == asm) return;

        Object objectCollection = Get_MethodInfo.Invoke(searher, null);

        Type objectType = asm.GetType("System.Management.ManagementObject");

        foreach (Object obj in (IEnumerable)objectCollection)
        {
            try
            {
                try
                {
                    // Item with a string parameter is the indexer, used to read each WMI property
                    // by name.
                    PropertyInfo objectType_IndexerProperty_String = objectType.GetProperty("Item", new Type[] { typeof(string) });
                    string name;
                    uint clockSpeed;
                    uint maxClockSpeed;
                    StringBuilder builder = new StringBuilder();

                    name = (string)objectType_IndexerProperty_String.GetValue(obj, new Object[] { "Name" });
                    builder.Append(name);

                    // These casts unbox the property values, so a value of another type or a null
                    // value throws; the catch below reports it for this processor only, and the
                    // loop moves on to the next.
                    clockSpeed = (uint)objectType_IndexerProperty_String.GetValue(obj, new Object[] { "CurrentClockSpeed" });
                    maxClockSpeed = (uint)objectType_IndexerProperty_String.GetValue(obj, new Object[] { "MaxClockSpeed" });
                    builder.AppendFormat(" - {0} MHz / {1} MHz", clockSpeed, maxClockSpeed);

                    ushort voltage = (ushort)objectType_IndexerProperty_String.GetValue(obj, new Object[] { "CurrentVoltage" });
                    double volts = 0;   //CPU Voltage

                    // With bit 0x80 clear, the low seven bits hold volts times ten, so 0x21 is 33
                    // and gives 3.3. With the bit set, the low four bits of VoltageCaps choose the
                    // value, and any other code leaves volts at 0, so no voltage is printed.
                    if ((voltage & 0x80) == 0)
                    {
                        volts = (voltage & 0x7f) / 10.0;
                    }
                    else
                    {
                        try
                        {
                            uint vCaps = (uint)objectType_IndexerProperty_String.GetValue(obj, new Object[] { "VoltageCaps" });
                            switch ((uint)(vCaps & 0x0f))
                            {
                                case 0x1:
                                    volts = 5;
                                    break;
                                case 0x2:
                                    volts = 3.3;
                                    break;
                                case 0x3:
                                    volts = 2.9;
                                    break;
                            }
                        }
                        catch (Exception) { }
                    }

                    if (volts > 0) builder.AppendFormat(" - {0}v", volts);

                    ushort loadPercentage = (ushort)objectType_IndexerProperty_String.GetValue(obj, new Object[] { "LoadPercentage" });    //CPU负载

                    builder.AppendFormat(" - Load = {0} %", loadPercentage);

                    Response.Write(string.Format("Processor：{0}<br />", builder.ToString()));
                }
                catch (Exception ex)
                {
                    Response.Write(string.Format("Exception Occurs：{0}", ex.ToString()));
                }
            }
            catch (Exception)
            {
            }
        }
    }

    //利用“/proc/cpuinfo”，获取处理器频率，名称等信息（支持BSD）
    private void GetSystemProcessorInfo_proc()
    {
        string cpuinfoPath = @"/proc/cpuinfo";
        if (File.Exists(cpuinfoPath))
        {
            using (StreamReader sr = new StreamReader(cpuinfoPath, System.Text.Encoding.ASCII))
            {
                var theCpuInfos = new ArrayList();
                var tmpCpuInfo = new Hashtable();

                string line = string.Empty;
                string[] lineArr;
                string key, value;

                while ((line = sr.ReadLine()) != null)
                {
                    // A blank line closes a processor block: the table built so far is pushed and
                    // a new one is started. Two blank lines in a row push an empty table, and
                    // lines after the last blank line are not pushed.
                    if (line.Trim().Length == 0)   //empty line, save current processor
                    {
                        theCpuInfos.Add(tmpCpuInfo);
                        tmpCpuInfo = new Hashtable();
                    }

                    lineArr = line.Split(":".ToCharArray());

                    // Only lines with exactly one colon give a pair. Hashtable.Add throws on a key
                    // repeated within one block, and the caller's catch swallows that.
                    if (lineArr.Length == 2)
                    {
                        key = lineArr[0].Trim();
                        value = lineArr[1].Trim();

                        tmpCpuInfo.Add(key, value);
                    }
                }
                
                string head, message;

                foreach (Hashtable ht in theCpuInfos)
                {
                    head = string.Format("Processor {0}<br />", ht["processor"]);
                    // A missing key reads as null and formats as empty, so the MHz part appears
                    // only when "cpu MHz" exists, for example " - 2400.000 MHz".
                    message = string.Format("{0}{1}<br />", ht["model name"], ht["cpu MHz"] != null ? string.Format(" - {0} MHz", ht["cpu MHz"]) : string.Empty);

                    Response.Write(head + message);
                }
            }
        }
    }
}
