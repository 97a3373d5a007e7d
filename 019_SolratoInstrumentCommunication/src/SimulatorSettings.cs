using System.Runtime.Serialization;

namespace Solrato.InstrumentCommunication {
    /// <summary>
    /// Every member is optional; missing fields keep the defaults, which are also set before
    /// deserialization because the serializer does not run the constructor.
    /// </summary>
    [DataContract]
    public class SimulatorSettings {
        [DataMember(IsRequired = false)]
        public string Name { get; set; }
        [DataMember(IsRequired = false)]
        public bool Clean { get; set; }
        [DataMember(IsRequired = false)]
        public bool Visible { get; set; }
        [DataMember(IsRequired = false)]
        public string Folder { get; set; }
        [DataMember(IsRequired = false)]
        public int Port { get; set; }

        public SimulatorSettings() {
            SetDefaults();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context) {
            SetDefaults();
        }

        private void SetDefaults() {
            Name = "Generic";
            Clean = true;
            Visible = true;
            Folder = null;
            Port = 1986;
        }

        /// <summary>
        /// A shallow copy; all members are value types or immutable strings.
        /// </summary>
        public SimulatorSettings Clone() {
            return (SimulatorSettings)MemberwiseClone();
        }
    }
}
