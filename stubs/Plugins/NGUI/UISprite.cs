// Stand-in for NGUI's UISprite: a sprite widget that is only shown or hidden here (no drawing).
using UnityEngine;

public class UISprite : MonoBehaviour
{
}
