/*
 * Update request that carries only a new name for the preset.
 */
using System;

namespace WaveVMSApi
{
    /// <summary>
    ///  PUT /rest/v4/devices/{deviceId}/ptz/presets/{presetId}
    /// </summary>
    class PTZPresetUpdatePresetRequest
    {
        public String name { get; set; }
    }
}
