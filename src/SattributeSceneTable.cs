/*
 * Holds a record that ties a scene to an attribute id. GetSattributeSceneTable finds it by scene,
 * "_" and attr_id, for example "s1_101".
 */
using UnityEngine;

public class SattributeSceneTable : ITableLoad
{
    public object Load(ByteBuffer byteBuffer)
    {
        id = byteBuffer.ReadString(64);
        scene = byteBuffer.ReadString(128);
        attr_id = byteBuffer.ReadString(16);
        res = byteBuffer.ReadString(64);

        return id;
    }

    public string id = string.Empty;
    public string scene = string.Empty;
    public string attr_id = string.Empty;
    public string res = string.Empty;
}
