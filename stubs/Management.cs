// Stand-in for System.Management (WMI, a part of Windows that Mono does not have). It is compiled into the
// program only where it is not built on Windows; there the real WMI is used. It holds only what 全局.取CPU号
// and 全局.获取网卡 call, and answers Win32_Processor from /proc/cpuinfo and
// Win32_NetworkAdapterConfiguration from this machine's network interfaces.
namespace System.Management
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net.NetworkInformation;

    public class PropertyData
    {
        public object Value;
    }

    public class ManagementObject
    {
        public Dictionary<string, PropertyData> Properties = new Dictionary<string, PropertyData>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// An unknown property name throws KeyNotFoundException here, where WMI throws
        /// ManagementException.
        /// </summary>
        public object this[string propertyName]
        {
            get
            {
                return Properties[propertyName].Value;
            }
        }
    }

    public class ManagementClass
    {
        private string path;

        public ManagementClass(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Returns an array rather than WMI's ManagementObjectCollection. Any class other than
        /// these two throws NotSupportedException instead of a ManagementException.
        /// </summary>
        public ManagementObject[] GetInstances()
        {
            if (string.Equals(path, "Win32_Processor", StringComparison.OrdinalIgnoreCase))
            {
                ManagementObject obj2 = new ManagementObject();
                obj2.Properties["ProcessorId"] = new PropertyData { Value = 取处理器号() };
                return new ManagementObject[] { obj2 };
            }
            if (string.Equals(path, "Win32_NetworkAdapterConfiguration", StringComparison.OrdinalIgnoreCase))
            {
                List<ManagementObject> list = new List<ManagementObject>();
                foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    {
                        ManagementObject obj2 = new ManagementObject();
                        // IPEnabled here means the adapter is up and has an address, whereas in
                        // WMI it means TCP/IP is bound to the adapter, so a disconnected adapter
                        // reads false here.
                        obj2.Properties["IPEnabled"] = new PropertyData { Value = (adapter.OperationalStatus == OperationalStatus.Up) && (adapter.GetIPProperties().UnicastAddresses.Count > 0) };
                        obj2.Properties["MacAddress"] = new PropertyData { Value = string.Join(":", adapter.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2"))) };
                        list.Add(obj2);
                    }
                }
                return list.ToArray();
            }
            throw new NotSupportedException(path);
        }

        // CPUID leaf 1 as WMI gives it: the feature bits (EDX), then the signature (EAX).
        private static string 取处理器号()
        {
            Dictionary<string, string> cpu = new Dictionary<string, string>();
            foreach (string line in File.ReadLines("/proc/cpuinfo").TakeWhile(l => l.Trim() != ""))
            {
                int index = line.IndexOf(':');
                cpu[line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim();
            }
            int family = int.Parse(cpu["cpu family"]);
            int model = int.Parse(cpu["model"]);
            int eax = ((Math.Max(family - 15, 0) << 20) | ((model >> 4) << 16)) | ((Math.Min(family, 15) << 8) | ((model & 15) << 4)) | int.Parse(cpu["stepping"]);
            string[] bits = "fpu vme de pse tsc msr pae mce cx8 apic - sep mtrr pge mca cmov pat pse36 pn clflush - dts acpi mmx fxsr sse sse2 ss ht tm ia64 pbe".Split(' ');
            string[] flags = cpu["flags"].Split(' ');
            int edx = 0;
            for (int i = 0; i < bits.Length; i++)
            {
                if (flags.Contains(bits[i]))
                {
                    edx |= 1 << i;
                }
            }
            return edx.ToString("X8") + eax.ToString("X8");
        }
    }
}
