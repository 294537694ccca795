/*
 * Component that exposes a single public Font field, UseFont, to be set in the inspector.
 */
using UnityEngine;

public class UIFont : MonoBehaviour
{

    public Font UseFont;
   

}
