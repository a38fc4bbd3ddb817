/*
 * Data contract for the JSON object held in an item's label, which JsonHelper.JsonDeserialize can
 * read once InddManager.GetJsonString has cut it out. The JSON keys match the property names,
 * since no DataMember gives a Name. A key missing from the JSON leaves its property at 0 or null.
 */
using System.Runtime.Serialization;

namespace IXVEZO_Library.Server
{
    /// <summary>
    /// The JSON object embedded in an item's label, e.g.
    /// {"ObjectId":12,"ObjectName":"Title","MelodyPhotoId":0,"MelodyPhotoReference":"","AttachToImage":"","AttachToTable":""}.
    /// </summary>
    [DataContract]
    public class EmbededInformation
    {
        [DataMember]
        public int ObjectId { get; set; }
        [DataMember]
        public string ObjectName { get; set; }
        [DataMember]
        public int MelodyPhotoId { get; set; }
        [DataMember]
        public string MelodyPhotoReference { get; set; }
        [DataMember]
        public string AttachToImage { get; set; }
        [DataMember]
        public string AttachToTable { get; set; }
    }
}
