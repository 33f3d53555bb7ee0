/*
 * Provides static helpers that report through an int status and text appended to a caller-supplied
 * StringBuilder, where 1 means success and 0 means a caught failure. GetResponse posts form data
 * to a URI and uses getBetween to pull the payload out of the reply. GetHDDSerial gathers disk
 * serial numbers through WMI. CalculateMD5Hash turns a string into a digit string built from its
 * MD5 bytes. No method clears the StringBuilder first, so a reused buffer keeps its earlier text.
 */
using System;
using System.Text;
using System.Management;
using System.Runtime.InteropServices;
using System.Net;
using System.IO;
using System.Security.Cryptography;

namespace DiskSerial
{
    public class hddserial
    {
        [STAThread]
        public static int  GetResponse([In, Out, MarshalAs(UnmanagedType.LPWStr)] String uri, [In, Out, MarshalAs(UnmanagedType.LPWStr)] String parameters, [In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder responsestr)
        {
            try
            {
                // The cast assumes an HTTP or HTTPS URI; any other scheme throws
                // InvalidCastException, which the catch below turns into a 0 result.
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(uri);
                webrequest.Method = "POST";
                webrequest.ContentType = "application/x-www-form-urlencoded";
                String responseString = "";

                String PostData = parameters.ToString();
                // The body is encoded as ASCII, so any non-ASCII character is sent as '?', and
                // ContentLength is taken from this byte count rather than from the string length.
                byte[] byteArray = Encoding.ASCII.GetBytes(PostData);
                // Set the ContentLength property of the WebRequest.
                webrequest.ContentLength = byteArray.Length;
                // Get the request stream.
                using (Stream dataStream = webrequest.GetRequestStream())
                {
                    // Write the data to the request stream.
                    dataStream.Write(byteArray, 0, byteArray.Length);
                    // Close the Stream object.
                    dataStream.Close();
                }
                // Get the response.
                using (StreamReader reader = new StreamReader(webrequest.GetResponse().GetResponseStream()))
                {
                    // Read the content.
                    responseString = reader.ReadToEnd();
                    // Close the stream.
                    reader.Close();

                    // Only the text between the first "<string>" and the next "</string>" is kept;
                    // a reply without them yields "NOT Found", which is still appended with status
                    // 1.
                    String value = getBetween(responseString, "<string>", "</string>");
                    responsestr.Append(value);
                }
                return 1;
            }
            catch (Exception e) when (e is InvalidCastException or WebException)
            {
                // Only cast and web errors are caught here, and their message goes to the console,
                // not into responsestr; any other exception reaches the caller.
                Console.Write(e.Message);
                return 0;
            }
        }

        [STAThread]
        public static int GetHDDSerial([In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder str)
        {
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");
                String sHardDriveSerialNumber = "";
                // Drives whose SerialNumber is null are skipped without adding a separator, so
                // serials "A", null, "B" give "A,B"; no drives gives an empty string with status
                // 1.
                foreach (ManagementObject wmi_HD in searcher.Get())
                {
                    // Get the serial numbers of all drives
                    if (wmi_HD["SerialNumber"] == null)
                        continue;
                    if (sHardDriveSerialNumber != "")
                        sHardDriveSerialNumber += ",";
                    sHardDriveSerialNumber += wmi_HD["SerialNumber"];
                }
                str.Append(sHardDriveSerialNumber);
                return 1;
            }
            catch (Exception e) when (e is InvalidCastException or ManagementException)
            {
                // The error message goes into the same buffer as serials would, so only the return
                // value tells the two apart.
                str.Append(e.Message);
                return 0;
            }
        }
        [STAThread]
        public static int CalculateMD5Hash([In, Out, MarshalAs(UnmanagedType.LPWStr)] String input, [In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder output)
        {
            // calculate MD5 hash from input
            MD5 md5 = MD5.Create();
            byte[] inputBytes = Encoding.UTF8.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);
            
            // Each byte is appended as unpadded decimal, so bytes 0x0A, 0x05, 0xFF become
            // "105255"; a 16-byte hash gives 16 to 48 characters.
            for (int i = 0; i < hash.Length; i++)
            {
                output.Append(hash[i].ToString());
            }

            return 1;
        }

        /// <summary>
        /// For "&lt;a&gt;x&lt;string&gt;abc&lt;/string&gt;" with markers "&lt;string&gt;" and
        /// "&lt;/string&gt;", Start is 4 + 8 = 12, End is 15, and the result is "abc".
        /// </summary>
        public static string getBetween(string strSource, string strStart, string strEnd)
        {
            if (strSource.Contains(strStart) && strSource.Contains(strEnd))
            {
                int Start, End;
                Start = strSource.IndexOf(strStart, 0) + strStart.Length;
                End = strSource.IndexOf(strEnd, Start);
                // This covers an end marker that occurs only before the start marker, which passes
                // the Contains check but is not found after Start.
                if (End < 0)
                    return "NOT Found";
                return strSource.Substring(Start, End - Start);
            }
            else
            {
                return "NOT Found";
            }
        }
    }
}
