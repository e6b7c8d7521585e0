/*
 * Extension methods on any object that report the platform the app runs on. Each public check
 * calls GetDeviceFamily, which maps Xamarin.Forms Device.OS to a DeviceFamily. On Windows it also
 * asks the IUwpHelper dependency service for the device family string, to tell mobile from
 * desktop. The receiver object is ignored, so every caller gets the same answer. On any other
 * platform, every check throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Onkruiden.Core.Common.Interfaces;
using Quanonor.Mobile.Common.Extensions;
using Xamarin.Forms;

namespace Onkruiden.Core.Common.Extensions
{
    
    public enum DeviceFamily
    {
        Android,
        iOS,
        WindowsMobile,
        Windows
    }
    public static class DeviceFamilyExtensions
    {
        private static DeviceFamily GetDeviceFamily(this object page)
        {
            if (Device.OS == TargetPlatform.Android)
            {
                return DeviceFamily.Android;
            }
            if (Device.OS == TargetPlatform.iOS)
            {
                return DeviceFamily.iOS;
            }
            if (Device.OS == TargetPlatform.Windows)
            {
                // Only the exact string "Windows.Mobile" counts as mobile; any other Windows
                // family value is reported as Windows.
                if (DependencyService.Get<IUwpHelper>().DeviceFamily == "Windows.Mobile")
                {
                    return DeviceFamily.WindowsMobile;
                }
                return DeviceFamily.Windows;
            }
            // Reached on any platform other than Android, iOS or Windows, so callers get an
            // exception there rather than false.
            throw new ArgumentOutOfRangeException();
        }

        public static bool IsAndroidPlatform(this object page)
        {
            return GetDeviceFamily(page) == DeviceFamily.Android;
        }
        public static bool IsIOSPlatform(this object page)
        {
            return GetDeviceFamily(page) == DeviceFamily.iOS;
        }
        public static bool IsWindowsPlatform(this object page)
        {
            return GetDeviceFamily(page) == DeviceFamily.Windows;
        }
        public static bool IsWindowsMobilePlatform(this object page)
        {
            return GetDeviceFamily(page) == DeviceFamily.WindowsMobile;
        }

        /// <summary>
        /// Returns true when the current family equals any of the given families; an empty array
        /// gives false.
        /// </summary>
        public static bool IsInPlatform(this object page, params DeviceFamily[] platforms)
        {
            var result = new List<bool>();
            platforms.ForEach(p => result.Add(GetDeviceFamily(page) == p));
            return result.Any(b => b);
        }
     
        
    }
    
}
