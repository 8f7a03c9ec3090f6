using UnityEngine;
using UnityEngine.Networking;

namespace NetworkSenderModule {
    public partial class ExampleOfUsage : NetworkBehaviour {
        // The receiving player, the object to colour, and the colour.
        public GameObject m_reciever;
        public GameObject m_target;
        public Color m_color;
    }
}
