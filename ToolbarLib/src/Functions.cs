/*
 * Provides static helpers that start or stop a Windows service by name, download images into a
 * caller-owned cache keyed by URL, and read the registry's time zones sorted by GMT offset. Each
 * helper swallows its exceptions, so callers get a no-op, a null image or an empty list instead of
 * an error.
 */
using ToolbarLib;
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Drawing;
using System.ServiceProcess;
using Microsoft.Win32;

namespace ToolbarLib
{
	public class TimeZoneInfo
	{
		private string _StandardName ="";
		private string _DaylightName="";
		private int _Index = 0; 				
        private int _TimeZoneGMT = 0; 
						
		public string StandardName 
		{
			get { return _StandardName; } 
			set { _StandardName = value;}
		}
		public string DaylightName 
		{
			get { return _DaylightName; } 
			set { _DaylightName = value;}
		}
		public int Index 
		{
			get { return _Index; } 
			set { _Index = value;}
		}
        public int TimeZoneGMT
        {
            get { return _TimeZoneGMT; }
            set { _TimeZoneGMT = value; }
        }

	}

	public class Functions
	{
		public static void StartService()
		{
			// A missing service only throws once Status is read, and the empty catch then turns
			// the call into a no-op.
			ServiceController service = new ServiceController("drateNex Toolbar Updater");
			if (service != null)
			{
				try 
				{
					// Start is called only from the Stopped or Paused states, so a running or
					// pending service is left alone.
					if(service.Status == ServiceControllerStatus.Stopped || service.Status == ServiceControllerStatus.Paused)
					{
						service.Start();
					}
				}
				catch (Exception)
				{};
				service.Dispose();
			}
		
		}
		public static void StopService()
		{
			ServiceController service = new ServiceController("drateNex Toolbar Updater");
			service.MachineName = Environment.MachineName;
			if (service != null)
			{
				try 
				{
					if(service.Status == ServiceControllerStatus.Running || service.Status == ServiceControllerStatus.Paused)
					{
						service.Stop();
					}
				}
				catch
				{};
				service.Dispose();
			}
		}
		/// <summary>
		/// Returns the cached image for pURL if there is one. Otherwise it downloads and caches the
		/// image, or returns null uncached if the download or decoding fails.
		/// </summary>
		public static Image DownLoadImage(string pURL, ref Hashtable pTable)
		{
			Image img =null;
			// The Hashtable indexer returns null for an absent key, so only an earlier successful
			// download skips the network.
			if(pTable[pURL] == null)
			{
				WebClient myWebClient = new WebClient();
				try
				{
				// Download the Web resource and save it into a byte array.
				byte[] myDataBuffer = myWebClient.DownloadData (pURL);

				MemoryStream ms = new MemoryStream();
				for(int intLoop=0;intLoop<myDataBuffer.Length;)
				{
					ms.WriteByte(myDataBuffer[intLoop++]);
				}

				// Image.FromStream needs its stream open for as long as the image lives, so ms is
				// not disposed. It reads from the stream's position, so that goes back to the start.
				ms.Position = 0;
				img = Image.FromStream(ms);
				// If Add throws, the catch still lets the decoded image be returned, just
				// uncached.
				pTable.Add(pURL,img);
				}
				catch{}
				finally { myWebClient.Dispose(); }
			}
			else
			{
				img = (Image)pTable[pURL];
			}
			return img;
		}





		/// <summary>
		/// function used to return the time zones listed in the registry
		/// </summary>
		/// <returns>a sorted by time zone list of time zones</returns>
		public static ArrayList GetTimeZones()
		{
			ArrayList time_zones = new ArrayList();
			try
			{
				// Any missing key or value throws before sorting starts, so the catch returns an
				// empty list.
				RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\Time Zones");
				ArrayList tmpzones = new ArrayList();

                foreach (string sKey in key.GetSubKeyNames())
                {
                    RegistryKey key2 = key.OpenSubKey(sKey);
                    TimeZoneInfo tz = new TimeZoneInfo();

                    tz.StandardName = key2.GetValue("Std").ToString();
                    tz.DaylightName = key2.GetValue("Display").ToString();
                    // For "(UTC+05:30) Chennai" this leaves "0530) Chennai", the cut below gives
                    // "0530", and the offset becomes 530. "(UTC-03:00)" gives -300, and a bare
                    // "(UTC)" gives an empty string and 0.
                    string pGmt = tz.DaylightName.Replace("(GMT", "").Replace("(UTC", "").Replace(":", "").Replace("+", "");
                    // A label with no ")" makes IndexOf return -1, so Substring throws and an
                    // empty list is returned.
                    pGmt = pGmt.Substring(0, pGmt.IndexOf(")"));
                    if (pGmt.Length > 0)
                        tz.TimeZoneGMT = Convert.ToInt32(pGmt);
                    else
                        tz.TimeZoneGMT = 0;
                    tmpzones.Add(tz);
                    key2.Close();

                }
                key.Close();

                //sort the time zones by their GMT offset
                for (int j = 0; j < tmpzones.Count; j++)
                {
                    TimeZoneInfo tmp1 = (TimeZoneInfo)tmpzones[j];
                    if (time_zones.Count > 0)
                    {
                        bool isFound = false;
                        int i = 0;
                        for (i = 0; i < time_zones.Count; i++)
                        {
                            TimeZoneInfo tmp2 = (TimeZoneInfo)time_zones[i];
                            if (tmp1.TimeZoneGMT < tmp2.TimeZoneGMT)
                            {
                                isFound = true;
                                break;
                            }
                        }

                        if (isFound)
                        {
                            time_zones.Insert(i, tmp1);
                        }
                        else
                        {
                            time_zones.Add(tmp1);
                        }
                    }
                    else
                    {
                        time_zones.Add(tmp1);
                    }

                }
			}
			catch(Exception)
			{
			}
			return time_zones;
		}
	}

}
