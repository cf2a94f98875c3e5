/*
 * Base of the screen controllers (the PuzzleBall level select, the Knife home): a screen adds its
 * set-up by overriding Start.
 */
using UnityEngine;

public class BaseController : MonoBehaviour
{
    protected virtual void Start()
    {
    }
}
