// Stands in for NsRenderManager of the FXMaker/NcEffect effect package: the game only turns it on and off.
using UnityEngine;

public class NsRenderManager : MonoBehaviour { }
