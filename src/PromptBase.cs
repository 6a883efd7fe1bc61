/*
 * Base for reward prompts that Prompt queues and plays as coroutines.
 */
using System.Collections;
using UnityEngine;

public abstract class PromptBase : MonoBehaviour
{
	public abstract IEnumerator Play();
}
