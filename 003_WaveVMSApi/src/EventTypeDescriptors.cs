namespace WaveVMSApi
{
    // Event-type descriptors named by Eventtypedescriptors, in the shape of NxHikvisionAlarm1thermal1:
    // each has its own numbered Scope class, carrying the engine and the group of the scope.

    public class NxHikvisionAlarm1thermal2
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope71[] scopes { get; set; }
    }

    public class Scope71
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionAlarm1thermal3
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope72[] scopes { get; set; }
    }

    public class Scope72
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionAlarm1thermal4
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope73[] scopes { get; set; }
    }

    public class Scope73
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionAlarm1thermalany
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope74[] scopes { get; set; }
    }

    public class Scope74
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionAlarm2thermal1
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope75[] scopes { get; set; }
    }

    public class Scope75
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionAlarm2thermal2
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope76[] scopes { get; set; }
    }

    public class Scope76
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionAlarm2thermal3
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope77[] scopes { get; set; }
    }

    public class Scope77
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionAlarm2thermal4
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope78[] scopes { get; set; }
    }

    public class Scope78
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionAlarm2thermalany
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope79[] scopes { get; set; }
    }

    public class Scope79
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionAttendedbaggage
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope80[] scopes { get; set; }
    }

    public class Scope80
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionAudioexception
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope81[] scopes { get; set; }
    }

    public class Scope81
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionBlacklist
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope82[] scopes { get; set; }
    }

    public class Scope82
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionDefocus
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope83[] scopes { get; set; }
    }

    public class Scope83
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionFace
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope84[] scopes { get; set; }
    }

    public class Scope84
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionLinedetect
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope85[] scopes { get; set; }
    }

    public class Scope85
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionMotion
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope86[] scopes { get; set; }
    }

    public class Scope86
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionRegionentrance
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope87[] scopes { get; set; }
    }

    public class Scope87
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionRegionexiting
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope88[] scopes { get; set; }
    }

    public class Scope88
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionScenechange
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope89[] scopes { get; set; }
    }

    public class Scope89
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionTamper
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope90[] scopes { get; set; }
    }

    public class Scope90
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionUnattendedbaggage
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope91[] scopes { get; set; }
    }

    public class Scope91
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionVehicle
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope92[] scopes { get; set; }
    }

    public class Scope92
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionWhitelist
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope93[] scopes { get; set; }
    }

    public class Scope93
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionFielddetection
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope94[] scopes { get; set; }
    }

    public class Scope94
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionGroup
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope95[] scopes { get; set; }
    }

    public class Scope95
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionLoitering
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope96[] scopes { get; set; }
    }

    public class Scope96
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionOtherlist
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope97[] scopes { get; set; }
    }

    public class Scope97
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionParking
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope98[] scopes { get; set; }
    }

    public class Scope98
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionRapidmove
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope99[] scopes { get; set; }
    }

    public class Scope99
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxHikvisionVideoloss
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope100[] scopes { get; set; }
    }

    public class Scope100
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxSampleNewtrack
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope101[] scopes { get; set; }
    }

    public class Scope101
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxStubGunshot
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope102[] scopes { get; set; }
    }

    public class Scope102
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxStubIntrusion
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope103[] scopes { get; set; }
    }

    public class Scope103
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxStubLinecrossing
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope104[] scopes { get; set; }
    }

    public class Scope104
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxStubLoitering
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope105[] scopes { get; set; }
    }

    public class Scope105
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxStubObjectinthearea
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope106[] scopes { get; set; }
    }

    public class Scope106
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxStubSuspiciousnoise
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope107[] scopes { get; set; }
    }

    public class Scope107
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxSysCallrequest
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope108[] scopes { get; set; }
    }

    public class Scope108
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxTextdataNewdata
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope109[] scopes { get; set; }
    }

    public class Scope109
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxTextdataNewtrack
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope110[] scopes { get; set; }
    }

    public class Scope110
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxVcaFd
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope111[] scopes { get; set; }
    }

    public class Scope111
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxVcaMd
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope112[] scopes { get; set; }
    }

    public class Scope112
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class NxVcaVca
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope113[] scopes { get; set; }
    }

    public class Scope113
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class UdpVideoaAbandonded
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope114[] scopes { get; set; }
    }

    public class Scope114
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class UdpVideoaAppear
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope115[] scopes { get; set; }
    }

    public class Scope115
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class UdpVideoaDirection
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope116[] scopes { get; set; }
    }

    public class Scope116
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class UdpVideoaDisappear
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope117[] scopes { get; set; }
    }

    public class Scope117
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class UdpVideoaDwell
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope118[] scopes { get; set; }
    }

    public class Scope118
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class UdpVideoaEnter
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope119[] scopes { get; set; }
    }

    public class Scope119
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class UdpVideoaExit
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope120[] scopes { get; set; }
    }

    public class Scope120
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class UdpVideoaLinecrossing
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope121[] scopes { get; set; }
    }

    public class Scope121
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class UdpVideoaLinecounter
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope122[] scopes { get; set; }
    }

    public class Scope122
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class UdpVideoaLogical
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope123[] scopes { get; set; }
    }

    public class Scope123
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class UdpVideoaObjectinthearea
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope124[] scopes { get; set; }
    }

    public class Scope124
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class UdpVideoaRemoved
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope125[] scopes { get; set; }
    }

    public class Scope125
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class UdpVideoaStopped
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope126[] scopes { get; set; }
    }

    public class Scope126
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class UdpVideoaTailgating
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope127[] scopes { get; set; }
    }

    public class Scope127
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }

    public class UdpVideoaTamper
    {
        public string flags { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Scope128[] scopes { get; set; }
    }

    public class Scope128
    {
        public string engineId { get; set; }
        public string groupId { get; set; }
    }
}
