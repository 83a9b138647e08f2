/*
 * Extension helpers on strings, mostly for network paths. Drive-letter and UNC conversion, the
 * mapping check, logging and reverse IP lookup each run their own WMI query for Win32_LogicalDisk
 * entries with DriveType 4 and match DeviceID against ProviderName, so nothing is cached between
 * calls. Server extracts a path's host through Uri and feeds IsConnected, IpAddress, ServerName
 * and IsValidIpAddress. Many methods catch their errors and return the input, an empty string or
 * false. The rest parse enums by description, encode Morse text, check XML files and validate IP
 * and MAC strings.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml;
using DorneZa.SimLauncherX.Common;
using NLog;

namespace DorneZa.Utilities
{
   /// <summary>
   /// Verkrijg van een netwerkpad/UNC-pad een UNC-pad of een lokaal stationsletter
   /// </summary>
   public static class NetworkStringExtensions
   {
      private static Logger logger = LogManager.GetCurrentClassLogger();
      /// <summary>
      /// Indexed by letter position with A at 0; ToMorse also uses entry 0 for any character
      /// outside A-Z.
      /// </summary>
      private static string[] morseCodes = new string[] { ".-", "-...", "-.-.", "-..", ".", "..-.", "--.", "....", "..", ".---", "-.-", ".-..", "--", "-.", "---", ".--.", "--.-", ".-.", "...", "-", "..-", "...-", ".--", "-..-", "-.--", "--..", };

      /// <summary>
      /// Vertaal een lokaal stationsletter of netwerkpad naar UNC
      /// </summary>
      /// <param name="path"></param>
      /// <returns></returns>
      public static string ToUnc(this string path)
      {
         if (string.IsNullOrEmpty(path)) return path;
         try
         {
            // Only paths with a drive letter and colon, such as X:\data, are looked up; UNC and
            // relative paths fall through to the trimmed return.
            if (path.Length > 1 && path.Substring(1, 1) == ":")
            {
               string deviceId = path.Substring(0, 2);
               ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_LogicalDisk Where DriveType = 4");
               foreach (ManagementObject drive in searcher.Get())
               {
                  if (deviceId.ToLower() == drive["DeviceID"].ToString().ToLower())
                  {
                     // Replaces every occurrence of the drive prefix: with X: mapped to
                     // \\srv\share, X:\data becomes \\srv\share\data. This result is not trimmed.
                     return path.Replace(deviceId, drive["ProviderName"].ToString().Trim());
                  }
               }
            }
         }
         catch (Exception exc)
         {
            // Errors are only logged at trace level, and the trimmed input is returned.
            logger.Trace(string.Format("Error translating path {0} to unc", path), exc);
         }
         return path.Trim();
      }


      /// <summary>
      /// Vertaal een UNC-pad naar een lokaal stationsletter
      /// </summary>
      /// <param name="uncPath"></param>
      /// <returns></returns>
      public static string FromUnc(this string uncPath)
      {
         // Unlike ToUnc, every miss or error returns an empty string rather than the input.
         if (string.IsNullOrEmpty(uncPath)) return string.Empty;
         try
         {
            // The path is lower-cased first, so the returned local path is lower case too.
            uncPath = uncPath.ToLower().Trim();
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_LogicalDisk Where DriveType = 4");
            foreach (ManagementObject drive in searcher.Get())
            {
               string providerName = drive["ProviderName"].ToString().ToLower().Trim();
               // The first drive whose provider name is a prefix of the path wins, in the order
               // WMI returns the drives.
               if (uncPath.StartsWith(providerName))
               {
                  return uncPath.Replace(providerName, drive["DeviceID"].ToString().Trim());
               }
            }
         }
         catch (Exception exc)
         {
            logger.Trace(string.Format("Error translating unc path {0} to local path", uncPath), exc);
         }
         return string.Empty;
      }


      /// <summary>
      /// Toon in logbestand de mapping van stationsletters naar netwerkpaden
      /// </summary>
      public static void LogDriveMappingsOnClient()
      {
         logger.Trace("Client drive mappings:");
         try
         {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_LogicalDisk Where DriveType = 4");
            foreach (ManagementObject drive in searcher.Get())
            {
               // Drive letters are logged lower-cased and provider names as returned.
               logger.Trace("Drive: {0}, network path: {1}", drive["DeviceID"].ToString().ToLower(), drive["ProviderName"].ToString());
            }
         }
         catch (Exception exc)
         {
            logger.Trace("Error logging client drive mappings", exc);
         }
      }


      /// <summary>
      /// Verkrijg servernaam van pad naar een FSX/P3D-scenario
      /// </summary>
      /// <param name="path"></param>
      /// <returns></returns>
      public static string Server(this string path)
      {
         try
         {
            // Uri turns a UNC path like \\srv\share\x into a file URI whose Host is srv, while a
            // local path such as C:\x has an empty host. Null, relative or malformed input throws
            // inside the try and yields an empty string.
            Uri uri = new Uri(path);
            return uri.Host;
         }
         catch { }
         return string.Empty;
      }


      /// <summary>
      /// Ping naar een UNC-pad servernaam
      /// </summary>
      /// <param name="uncPath"></param>
      /// <returns></returns>
      public static async Task<bool> IsConnected(this string uncPath)
      {
         if (string.IsNullOrWhiteSpace(uncPath)) return false;
         // Local paths count as connected without a ping. A mapped drive letter counts as remote
         // because IsRemote goes through ToUnc.
         if (!IsRemote(uncPath)) return true;
         Ping pinger = new Ping();
         string server = Server(uncPath);
         if (string.IsNullOrWhiteSpace(server)) return false;
         // Waits at most 2000 ms; any status other than Success, such as a timeout, gives false.
         PingReply reply = await pinger.SendPingAsync(server, 2000);
         return reply.Status == System.Net.NetworkInformation.IPStatus.Success;
      }


      /// <summary>
      /// Bepaal of UNC-pad een gemapt netwerkpad is
      /// </summary>
      /// <param name="uncPath"></param>
      /// <returns></returns>
      public static bool IsMapped(this string uncPath)
      {
         if (string.IsNullOrEmpty(uncPath)) return false;
         try
         {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_LogicalDisk Where DriveType = 4");
            foreach (ManagementObject drive in searcher.Get())
            {
               string providerName = drive["ProviderName"].ToString().Trim();
               // Blank provider names are skipped, and the prefix test ignores case; any WMI error
               // gives false.
               if (!string.IsNullOrWhiteSpace(providerName) && uncPath.ToLower().StartsWith(providerName.ToLower()))
               {
                  return true;
               }
            }
         }
         catch { }
         return false;
      }


      /// <summary>
      /// Bepaal IP-adres van een FSX/P3D-pad
      /// </summary>
      /// <param name="path"></param>
      /// <returns></returns>
      public static async Task<string> IpAddress(this string path, AddressFamily modus)
      {
         string server = Server(path);
         if (string.IsNullOrWhiteSpace(server)) return string.Empty;
         try
         {
            IPAddress[] addresses = await Dns.GetHostAddressesAsync(server);
            // Returns the first address of the requested family in DNS order; no such address, or
            // a lookup error, gives an empty string.
            foreach (IPAddress ipAdres in addresses)
            {
               if (ipAdres.AddressFamily == modus)
               {
                  return ipAdres.ToString();
               }
            }
         }
         catch (Exception)
         {

         }
         return string.Empty;
      }


      /// <summary>
      /// Verkrijg servernaam vooraan UNC-pad voor waarvoor de IP is opgegeven
      /// </summary>
      /// <param name="ipAddress"></param>
      /// <returns></returns>
      public static async Task<string> ServerName(this string ipAddress)
      {
         // The WMI query and DNS lookups run on the thread pool.
         return await Task.Run(async () =>
         {
            try
            {
               ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_LogicalDisk Where DriveType = 4");
               foreach (ManagementObject drive in searcher.Get())
               {
                  string uncPath = drive["ProviderName"].ToString().Trim();
                  // Compares exact strings, so ipAddress must match IPAddress.ToString formatting.
                  // The IPv6 lookup runs only when the IPv4 address does not match.
                  if (string.Equals(await IpAddress(uncPath, AddressFamily.InterNetwork), ipAddress) || string.Equals(await IpAddress(uncPath, AddressFamily.InterNetworkV6), ipAddress))
                  {
                     // Returns the host name of the first mapped share that resolves to ipAddress.
                     return Server(uncPath);
                  }
               }
            }
            catch
            {

            }
            return string.Empty;
         });
      }


      /// <summary>
      /// Bepaal of UNC-pad of lokaal pad/stationsletter wordt weergegeven
      /// </summary>
      /// <param name="path"></param>
      /// <returns></returns>
      public static bool IsRemote(this string path)
      {
         // True when the path starts with two backslashes after ToUnc, so a mapped X:\data is
         // remote while C:\data or a one-character path is not.
         return !string.IsNullOrEmpty(path) && path.Length > 1 && string.Equals(path.ToUnc().Substring(0, 2), @"\\");
      }

      public static T ToEnum<T>(this string value, T defaultValue) where T : struct, IConvertible
      {
         // The generic constraint cannot require an enum, so this is checked at run time.
         if (!typeof(T).IsEnum)
         {
            throw new ArgumentException("T must be an enumerated type");
         }

         if (string.IsNullOrWhiteSpace(value))
         {
            return defaultValue;
         }

         foreach (T item in Enum.GetValues(typeof(T)))
         {
            var attribs = (DescriptionAttribute[])typeof(T).GetField(item.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            // Each item's Description attribute must equal the value exactly, including case.
            if (attribs.Length > 0 && attribs[0].Description == value)
               return item;

            T result;
            // TryParse does not depend on item, so a value that parses as a name or number returns
            // in the first iteration, and later items' descriptions are only reached when parsing
            // fails. Parsing is case-sensitive, and a numeric string such as 3 yields (T)3 even if
            // no member has that value.
            if (Enum.TryParse(value, out result)) return result;
         }

         return defaultValue;
      }

      public static string ToMorse(this string value)
      {
         // Upper-cases the text and joins the codes with single spaces. Digits, spaces and other
         // characters all take entry 0, so HI 2 gives four codes.
         return string.Join(" ", value.ToUpper().Select(c => morseCodes[c >= 'A' && c <= 'Z' ? c - 'A' : 0]));
      }

      /// <summary>
      /// Verifieer dat bestand beschikbaar is en wel een XML-bestand is
      /// </summary>
      /// <param name="value"></param>
      /// <returns></returns>
      public static bool IsValidXmlFile(this string value)
      {
         try
         {
            // A blank path or missing file returns false before any reading.
            if (string.IsNullOrWhiteSpace(value) || !System.IO.File.Exists(value)) return false;
            using (XmlTextReader xTR = new XmlTextReader(value))
            {
               // Stops external resources such as DTDs from being resolved.
               xTR.XmlResolver = null;
               // Reads the whole document; a well-formedness error throws, and the catch returns
               // false.
               while (xTR.Read())
               {

               }
            }
            return true;
         }
         catch { }
         return false;
      }


      /// <summary>
      /// Verifieer dat IP-adres zelfs is volgens IP6-schema
      /// </summary>
      /// <param name="addr"></param>
      /// <returns></returns>
      public static bool IsIP6(this string addr)
      {
         IPAddress ipAdres;
         if (!IPAddress.TryParse(addr, out ipAdres)) return false;
         return ipAdres.AddressFamily == AddressFamily.InterNetworkV6;
      }


      /// <summary>
      /// Verifieer dat IP-adres zelfs is volgens IP4-schema
      /// </summary>
      /// <param name="addr"></param>
      /// <returns></returns>
      public static bool IsIP4(this string addr)
      {
         IPAddress ipAdres;
         // IPAddress.TryParse also accepts short IPv4 forms, such as 1, which is read as 0.0.0.1.
         if (!IPAddress.TryParse(addr, out ipAdres)) return false;
         return ipAdres.AddressFamily == AddressFamily.InterNetwork;
      }


      /// <summary>
      /// Verifieer of IP-adres past bij modus en de normen van de huidige computer
      /// </summary>
      /// <param name="addr"></param>
      /// <param name="networkModus"></param>
      /// <returns></returns>
      public static bool IsValidIpAddress(this string addr, string path, SimConnectNetworkModi networkModus)
      {
         if (!string.IsNullOrWhiteSpace(addr))
         {
            if (addr == path.Server() || (networkModus == SimConnectNetworkModi.Ipv4 && addr.IsIP4()) || (networkModus == SimConnectNetworkModi.Ipv6 && addr.IsIP6()))
            {
               return true;
            }
         }
         return false;
      }


      /// <summary>
      /// Verifieer dat MAC-adres klopt
      /// </summary>
      /// <param name="addr"></param>
      /// <returns></returns>
      public static bool IsMacAddress(this string addr)
      {
         // Dashes and colons are removed, then exactly 12 hex digits must remain.
         // 00-1A-2B-3C-4D-5E and 001a2b3c4d5e pass, while dotted forms do not.
         return new Regex("^[a-fA-F0-9]{12}$").IsMatch(addr.Replace("-", "").Replace(":", ""));
      }

      /// <summary>
      /// Splits a valid MAC into six two-character pairs; for an invalid one, all six entries stay
      /// null.
      /// </summary>
      public static string[] MacDigits(this string addr)
      {
         string[] digits = new string[6];
         if (addr.IsMacAddress())
         {
            string addrShort = addr.Replace("-", "").Replace(":", "");
            for (int i = 0; i < 6; i++)
            {
               digits[i] = addrShort.Substring(i * 2, 2);
            }
         }
         return digits;
      }
   }
}
