namespace WaveVMSApi
{
    /// <summary>
    /// One property per object type key, in the manner of Eventtypedescriptors; the classes are those
    /// of NotworkHandling.cs.
    /// </summary>
    public class Objecttypedescriptors
    {
        public NxBoschSmoke nxboschSmoke { get; set; }
        public NxBoschTruck nxboschTruck { get; set; }
        public NxBoschVehicle nxboschVehicle { get; set; }
        public NxBoschAttrGeo nxboschAttrGeo { get; set; }
        public NxCounterHelloworld nxcounterHelloworld { get; set; }
        public NxElmebexObjectdetectionFace nxelmebexObjectdetectionFace { get; set; }
        public NxElmebexObjectdetectionLicenseplate nxelmebexObjectdetectionLicenseplate { get; set; }
        public NxElmebexObjectdetectionPerson nxelmebexObjectdetectionPerson { get; set; }
        public NxElmebexObjectdetectionVehicle nxelmebexObjectdetectionVehicle { get; set; }
        public NxElmebexObjectdetectionWisenetroadaiVehicle nxelmebexObjectdetectionWisenetroadaiVehicle { get; set; }
        public NxHikvisionThermalobject nxhikvisionThermalobject { get; set; }
        public NxHikvisionThermalobjectalarm nxhikvisionThermalobjectalarm { get; set; }
        public NxHikvisionThermalobjectmaxpoint nxhikvisionThermalobjectmaxpoint { get; set; }
        public NxHikvisionThermalobjectminpoint nxhikvisionThermalobjectminpoint { get; set; }
        public NxHikvisionThermalobjectprealarm nxhikvisionThermalobjectprealarm { get; set; }
        public NxHikvisionHuman nxhikvisionHuman { get; set; }
        public NxHikvisionShip nxhikvisionShip { get; set; }
        public NxHikvisionUndefined nxhikvisionUndefined { get; set; }
        public NxHikvisionVehicle1 nxhikvisionVehicle1 { get; set; }
        public NxSampleHelloworld nxsampleHelloworld { get; set; }
        public NxStubBicycle nxstubBicycle { get; set; }
        public NxStubBlinkingobject nxstubBlinkingobject { get; set; }
        public NxStubCar nxstubCar { get; set; }
        public NxStubCounter nxstubCounter { get; set; }
        public NxStubFixedobject nxstubFixedobject { get; set; }
        public NxStubHumanface nxstubHumanface { get; set; }
        public NxStubMotionvisualization nxstubMotionvisualization { get; set; }
        public NxStubPedestrian nxstubPedestrian { get; set; }
        public NxStubStone nxstubStone { get; set; }
        public NxStubTruck nxstubTruck { get; set; }
        public NxTextdataHelloworld nxtextdataHelloworld { get; set; }
        public NxTextdataTextdata nxtextdataTextdata { get; set; }
        public UdpVideoaBus_Truck udpvideoaBus_Truck { get; set; }
        public UdpVideoaClutter udpvideoaClutter { get; set; }
        public UdpVideoaCounter udpvideoaCounter { get; set; }
        public UdpVideoaGroupofpeople udpvideoaGroupofpeople { get; set; }
        public UdpVideoaObj udpvideoaObj { get; set; }
        public UdpVideoaPerson udpvideoaPerson { get; set; }
        public UdpVideoaUnclassified udpvideoaUnclassified { get; set; }
        public UdpVideoaUnknownobj udpvideoaUnknownobj { get; set; }
        public UdpVideoaVehicle udpvideoaVehicle { get; set; }
    }

    /// <summary>
    /// Analytics groups, which the scopes name by groupId; no member is read.
    /// </summary>
    public class Groupdescriptors
    {
    }
}
