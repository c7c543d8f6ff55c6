/*
 * Holds one record of the example table, read field by field from a ByteBuffer. The order of the
 * reads and the string length arguments define the record layout, so they must match the data.
 */
using UnityEngine;

public class ExampleTable : ITableLoad
{
    public object Load(ByteBuffer byteBuffer)
    {
        Id = byteBuffer.ReadUInt();
        byteName = byteBuffer.ReadByte();
        shortName = byteBuffer.ReadShort();
        ushortName = byteBuffer.ReadUShort();
        intName = byteBuffer.ReadInt();
        uintName = byteBuffer.ReadUInt();
        floatName = byteBuffer.ReadFloat();
        stringName = byteBuffer.ReadString(64);
        arrayName = byteBuffer.ReadString(128);

        // The uint Id is returned as the record's key. XStaticMgr.GetExample looks records up with
        // an int id.
        return Id;
    }

    public uint Id;
    public byte byteName;
    public short shortName;
    public ushort ushortName;
    public int intName;
    public uint uintName;
    public float floatName;
    public string stringName = string.Empty;
    public string arrayName = string.Empty;

}
