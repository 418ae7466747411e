/*
 * Request body for an absolute PTZ move, with whole-number pan, tilt and zoom targets and a
 * fractional speed.
 */
using System;

namespace WaveVMSApi
{
    /// <summary>
    ///  POST /rest/v4/devices/{deviceId}/ptz/absolute
    /// </summary>
    class PTZAbsoluteRequestDto
    {
        public String type { get; set; }
        public String api { get; set; }
        public Int32 pan { get; set; }
        public Int32 tilt { get; set; }
        public Int32 zoom { get; set; }
        public double speed { get; set; }
    }

}
