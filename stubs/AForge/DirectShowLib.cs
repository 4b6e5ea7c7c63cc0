// Stand-in for DirectShowLib: device enumeration and IAMVideoProcAmp for the stand-in camera.
// Reads STANDIN_CAMERA_IMAGE (through StandInCamera): set to an existing image file, one video
// input device is listed; otherwise none. The VideoProcAmp values live in memory only.
using System;
using System.Collections.Generic;
using AForge.StandIn;

namespace DirectShowLib
{
    public enum VideoProcAmpProperty
    {
        Brightness,
        Contrast,
        Hue,
        Saturation,
        Sharpness,
        Gamma,
        ColorEnable,
        WhiteBalance,
        BacklightCompensation,
        Gain
    }

    [Flags]
    public enum VideoProcAmpFlags
    {
        None = 0,
        Auto = 0x1,
        Manual = 0x2
    }

    /// <summary>Video processing amplifier settings of a capture filter. Methods return an HRESULT.</summary>
    public interface IAMVideoProcAmp
    {
        int GetRange(VideoProcAmpProperty Property, out int pMin, out int pMax, out int pSteppingDelta, out int pDefault, out VideoProcAmpFlags pCapsFlags);

        int Set(VideoProcAmpProperty Property, int lValue, VideoProcAmpFlags Flags);

        int Get(VideoProcAmpProperty Property, out int lValue, out VideoProcAmpFlags Flags);
    }

    /// <summary>A device in a DirectShow category.</summary>
    public class DsDevice
    {
        private DsDevice(string name, DsMoniker mon)
        {
            Name = name;
            Mon = mon;
        }

        public string Name { get; }

        public DsMoniker Mon { get; }

        /// <summary>The devices of a category: the stand-in camera for the video input category.</summary>
        public static DsDevice[] GetDevicesOfCat(Guid FilterCategory)
        {
            var list = new List<DsDevice>();
            if (FilterCategory == AForge.Video.DirectShow.FilterCategory.VideoInputDevice && StandInCamera.IsPresent)
            {
                list.Add(new DsDevice(StandInCamera.Name, new DsMoniker(StandInCamera.MonikerString)));
            }
            return list.ToArray();
        }
    }

    /// <summary>The moniker of a device; binding it gives the device's filter object.</summary>
    public class DsMoniker
    {
        internal DsMoniker(string displayName)
        {
            DisplayName = displayName;
        }

        internal string DisplayName { get; }

        /// <summary>Gives the camera's filter, which implements <see cref="IAMVideoProcAmp"/>.</summary>
        public void BindToObject(object pbc, object pmkToLeft, ref Guid riidResult, out object ppvResult)
        {
            if (DisplayName != StandInCamera.MonikerString || !StandInCamera.IsPresent)
            {
                throw new InvalidOperationException("The device is no longer present.");
            }
            // This stub ignores riidResult and always returns the ProcAmp object, whereas a real
            // moniker binds to the interface asked for or fails.
            ppvResult = StandInCamera.ProcAmp;
        }
    }

    /// <summary>In-memory VideoProcAmp values for the stand-in camera.</summary>
    internal class StandInVideoProcAmp : IAMVideoProcAmp
    {
        private const int E_PROP_ID_UNSUPPORTED = unchecked((int)0x80070490);

        private class Setting
        {
            public int Min, Max, Step, Default, Value;
            public VideoProcAmpFlags Flags = VideoProcAmpFlags.Manual;
        }

        private readonly Dictionary<VideoProcAmpProperty, Setting> settings = new Dictionary<VideoProcAmpProperty, Setting>
        {
            [VideoProcAmpProperty.Brightness] = new Setting { Min = -64, Max = 64, Step = 1, Default = 0, Value = 0 },
            [VideoProcAmpProperty.Contrast] = new Setting { Min = 0, Max = 100, Step = 1, Default = 50, Value = 50 },
            [VideoProcAmpProperty.Sharpness] = new Setting { Min = 0, Max = 100, Step = 1, Default = 50, Value = 50 },
            [VideoProcAmpProperty.BacklightCompensation] = new Setting { Min = 0, Max = 1, Step = 1, Default = 0, Value = 0 },
        };

        internal IEnumerable<VideoProcAmpProperty> Supported => settings.Keys;

        public int GetRange(VideoProcAmpProperty Property, out int pMin, out int pMax, out int pSteppingDelta, out int pDefault, out VideoProcAmpFlags pCapsFlags)
        {
            lock (settings)
            {
                if (!settings.TryGetValue(Property, out var s))
                {
                    pMin = pMax = pSteppingDelta = pDefault = 0;
                    pCapsFlags = VideoProcAmpFlags.None;
                    return E_PROP_ID_UNSUPPORTED;
                }
                pMin = s.Min;
                pMax = s.Max;
                pSteppingDelta = s.Step;
                pDefault = s.Default;
                pCapsFlags = VideoProcAmpFlags.Manual;
                return 0;
            }
        }

        public int Set(VideoProcAmpProperty Property, int lValue, VideoProcAmpFlags Flags)
        {
            lock (settings)
            {
                if (!settings.TryGetValue(Property, out var s))
                {
                    return E_PROP_ID_UNSUPPORTED;
                }
                if (lValue < s.Min || lValue > s.Max)
                {
                    return unchecked((int)0x80070057); // E_INVALIDARG
                }
                s.Value = lValue;
                s.Flags = Flags;
                return 0;
            }
        }

        public int Get(VideoProcAmpProperty Property, out int lValue, out VideoProcAmpFlags Flags)
        {
            lock (settings)
            {
                if (!settings.TryGetValue(Property, out var s))
                {
                    lValue = 0;
                    Flags = VideoProcAmpFlags.None;
                    return E_PROP_ID_UNSUPPORTED;
                }
                lValue = s.Value;
                Flags = s.Flags;
                return 0;
            }
        }
    }
}
