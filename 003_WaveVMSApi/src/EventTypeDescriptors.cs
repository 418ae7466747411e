/*
 * Declares a set of empty classes, one per event-type name, grouped by name prefix. None has a
 * field, property, method or declared base class. A type here can only be told apart by its name,
 * and an instance holds no data.
 */
namespace WaveVMSApi
{
    // Event-type descriptors named by Eventtypedescriptors; nothing reads their members.

    public class NxHikvisionAlarm1thermal2
    {
    }

    /// <summary>
    /// Like every class in this namespace block, this one is empty. Code that refers to it relies
    /// only on the exact class name.
    /// </summary>
    public class NxHikvisionAlarm1thermal3
    {
    }

    public class NxHikvisionAlarm1thermal4
    {
    }

    public class NxHikvisionAlarm1thermalany
    {
    }

    public class NxHikvisionAlarm2thermal1
    {
    }

    public class NxHikvisionAlarm2thermal2
    {
    }

    public class NxHikvisionAlarm2thermal3
    {
    }

    public class NxHikvisionAlarm2thermal4
    {
    }

    public class NxHikvisionAlarm2thermalany
    {
    }

    public class NxHikvisionAttendedbaggage
    {
    }

    public class NxHikvisionAudioexception
    {
    }

    public class NxHikvisionBlacklist
    {
    }

    public class NxHikvisionDefocus
    {
    }

    public class NxHikvisionFace
    {
    }

    public class NxHikvisionLinedetect
    {
    }

    public class NxHikvisionMotion
    {
    }

    public class NxHikvisionRegionentrance
    {
    }

    public class NxHikvisionRegionexiting
    {
    }

    public class NxHikvisionScenechange
    {
    }

    public class NxHikvisionTamper
    {
    }

    public class NxHikvisionUnattendedbaggage
    {
    }

    public class NxHikvisionVehicle
    {
    }

    public class NxHikvisionWhitelist
    {
    }

    public class NxHikvisionFielddetection
    {
    }

    public class NxHikvisionGroup
    {
    }

    public class NxHikvisionLoitering
    {
    }

    public class NxHikvisionOtherlist
    {
    }

    public class NxHikvisionParking
    {
    }

    public class NxHikvisionRapidmove
    {
    }

    public class NxHikvisionVideoloss
    {
    }

    /// <summary>
    /// The prefixes change from here on, but the classes stay as empty as the ones above.
    /// </summary>
    public class NxSampleNewtrack
    {
    }

    public class NxStubGunshot
    {
    }

    public class NxStubIntrusion
    {
    }

    public class NxStubLinecrossing
    {
    }

    public class NxStubLoitering
    {
    }

    public class NxStubObjectinthearea
    {
    }

    public class NxStubSuspiciousnoise
    {
    }

    public class NxSysCallrequest
    {
    }

    public class NxTextdataNewdata
    {
    }

    public class NxTextdataNewtrack
    {
    }

    public class NxVcaFd
    {
    }

    public class NxVcaMd
    {
    }

    public class NxVcaVca
    {
    }

    /// <summary>
    /// The names are used exactly as written; any code that refers to one must use the same
    /// spelling.
    /// </summary>
    public class UdpVideoaAbandonded
    {
    }

    public class UdpVideoaAppear
    {
    }

    public class UdpVideoaDirection
    {
    }

    public class UdpVideoaDisappear
    {
    }

    public class UdpVideoaDwell
    {
    }

    public class UdpVideoaEnter
    {
    }

    public class UdpVideoaExit
    {
    }

    public class UdpVideoaLinecrossing
    {
    }

    public class UdpVideoaLinecounter
    {
    }

    public class UdpVideoaLogical
    {
    }

    public class UdpVideoaObjectinthearea
    {
    }

    public class UdpVideoaRemoved
    {
    }

    public class UdpVideoaStopped
    {
    }

    public class UdpVideoaTailgating
    {
    }

    /// <summary>
    /// None of these classes derives from another, so adding a member to one changes only that
    /// class.
    /// </summary>
    public class UdpVideoaTamper
    {
    }
}
