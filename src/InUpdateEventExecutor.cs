/*
 * Queues actions from any thread and runs them on the main thread during Update of one hidden,
 * persistent object that Initialize creates.
 */
using System.Collections.Generic;
using UnityEngine;

public class InUpdateEventExecutor : MonoBehaviour 
{
	static public InUpdateEventExecutor instance = null;
	static List<System.Action> iuEventsQueue = new List<System.Action>();
	/// <summary>
	/// Volatile so that Update can skip the lock on frames with nothing queued.
	/// </summary>
	static volatile bool iuEventsQueueEmpty = true;

	public static void Initialize() {
		if(IsActive())
			return;

		GameObject obj = new GameObject("InUpdateMainThreadExecuter");
		obj.hideFlags = HideFlags.HideAndDontSave;
		DontDestroyOnLoad(obj);
		instance = obj.AddComponent<InUpdateEventExecutor>();
	}

	public static bool IsActive() {
		return instance != null;
	}

	public void Awake() {
		DontDestroyOnLoad(gameObject);
	}

	public static void ExecuteInUpdate(System.Action action) {
		lock(iuEventsQueue) {
			iuEventsQueue.Add(action);
			iuEventsQueueEmpty = false;
		}
	}

	public void Update() 
	{
		if(iuEventsQueueEmpty)
			return;

		// The batch is copied and the queue cleared under the lock, then run outside it, so an
		// action can enqueue more work; that work runs next frame.
		List<System.Action> runs = new List<System.Action>();

		lock(iuEventsQueue) {
			runs.AddRange(iuEventsQueue);
			iuEventsQueue.Clear();
			iuEventsQueueEmpty = true;
		}

		foreach(var action in runs){
			// Only delegates with a non-null Target are invoked; the rest are dropped along with
			// the batch.
			if(action.Target != null)
				action.Invoke();
		}
	}

	public void OnDisable() {
		instance = null;
	}
}
