/*
 * An empty component, with no fields, methods or messages.
 */
using UnityEngine;

namespace game
{
    public class CTutorialControl : MonoBehaviour
    {
    }
}
