namespace WaveVMSApi
{
    /// <summary>
    /// The object types System names; no member is read.
    /// </summary>
    public class Objecttypedescriptors
    {
    }

    /// <summary>
    /// Analytics groups, which the scopes name by groupId; no member is read.
    /// </summary>
    public class Groupdescriptors
    {
    }
}
