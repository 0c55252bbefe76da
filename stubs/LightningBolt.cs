// Stand-in for the DigitalRuby LightningBolt effect: it holds the bolt's ends and draws nothing.
using UnityEngine;

namespace DigitalRuby.LightningBolt
{
	public class LightningBoltScript : MonoBehaviour
	{
		public GameObject StartObject;
		public GameObject EndObject;

		public void Trigger()
		{
		}
	}
}
