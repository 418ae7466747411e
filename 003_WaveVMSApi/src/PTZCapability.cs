/*
 * Bit flags for the pan, tilt, zoom, focus, rotation and related operations a camera supports. A
 * camera's capabilities are the OR of its bits, tested with bitwise AND or HasFlag.
 * NoPtzCapabilities is zero, so HasFlag(NoPtzCapabilities) is true for every value.
 */
using System;

namespace WaveVMSApi
{
    /// <summary>
    /// Flags makes ToString list the names of the set bits, e.g. 0x3 prints ContinuousPanCapability
    /// and ContinuousTiltCapability. Which of two names sharing one value gets printed is not
    /// specified.
    /// </summary>
    [Flags]
    public enum PTZCapability
    {
        NoPtzCapabilities=0x0,
        ContinuousPanCapability=0x1,
        ContinuousTiltCapability=0x2,
        ContinuousZoomCapability=0x4,
        ContinuousFocusCapability=0x8,
        /// <summary>
        /// The rotation bits sit high, 0x20000000 and 0x40000000, apart from the pan, tilt and zoom
        /// bits of their group.
        /// </summary>
        ContinuousRotationCapability=0x20000000,
        AbsolutePanCapability=0x10,
        AbsoluteTiltCapability=0x20,
        AbsoluteZoomCapability=0x40,
        AbsoluteRotationCapability=0x40000000,
        RelativePanCapability=0x400,
        RelativeTiltCapability=0x800,
        RelativeZoomCapability=0x4000,
        RelativeRotationCapability=0x8000,
        RelativeFocusCapability=0x00800000,
        ViewportPtzCapability=0x80,
        FlipPtzCapability=0x100,
        LimitsPtzCapability=0x200,
        DevicePositioningPtzCapability=0x1000,
        LogicalPositioningPtzCapability=0x2000,
        PresetsPtzCapability=0x10000,
        ToursPtzCapability=0x20000,
        ActivityPtzCapability=0x40000,
        HomePtzCapability=0x80000,
        AsynchronousPtzCapability=0x100000,
        SynchronizedPtzCapability=0x200000,
        VirtualPtzCapability=0x400000,
        AuxiliaryPtzCapability=0x1000000,
        NativePresetsPtzCapability = 0x8000000,
        /// <summary>
        /// The names the service reads: each equals the member of the same meaning above; iris and
        /// brightness have none, so they take bits of their own.
        /// </summary>
        ptzContinuousPanCapability = ContinuousPanCapability,
        ptzContinuousTiltCapability = ContinuousTiltCapability,
        ptzContinuousZoomCapability = ContinuousZoomCapability,
        ptzContinuousFocusCapability = ContinuousFocusCapability,
        ptzContinuousIrisCapability = 0x2000000,
        ptzContinuousBrightnessCapability = 0x4000000,
        ptzAbsolutePanCapability = AbsolutePanCapability,
        ptzAbsoluteTiltCapability = AbsoluteTiltCapability,
        ptzAbsoluteZoomCapability = AbsoluteZoomCapability,
        ptzGotoPresetCapability = PresetsPtzCapability,
        /// <summary>
        /// A composite of three bits, 0x400 | 0x800 | 0x4000 = 0x4C00, so HasFlag on it is true
        /// only when all three relative bits are set.
        /// </summary>
        ptzRelativeMoveCapabilities = RelativePanCapability | RelativeTiltCapability | RelativeZoomCapability,
        ptzVirtualPtzCapability = VirtualPtzCapability,
    }
}
