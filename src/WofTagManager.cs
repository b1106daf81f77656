/*
 * Empty component that runs in edit mode and has no fields or behaviour.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WofTagManager : MonoBehaviour
{
}
