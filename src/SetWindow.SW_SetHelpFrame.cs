/*
 * Declares no members, so it behaves only as FrameBase does.
 */
using UnityEngine;

public class SW_SetHelpFrame : FrameBase
{
}
