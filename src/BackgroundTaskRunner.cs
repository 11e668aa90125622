/*
 * Runs iterator tasks cooperatively from the dispatcher's update event. Queued tasks move into a
 * running list capped at MaxTasks, and each update advances every running task one MoveNext step,
 * dropping those that finish. The singleton subscribes when it is created. DestroyInstance
 * unsubscribes it, so the next Instance access builds a fresh one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Aiming.IteratorTasks;

/// <summary>
/// Background task runner.
/// 最大同時実行タスク数に達していない場合、
/// Update()が呼ばれるたびに1フレームに一度実行する。
///
/// 最大同時実行タスク数に達している場合、実行済みタスクが終了するまで待つ。
/// </summary>
public sealed class BackgroundTaskRunner : ITaskScheduler
{
	private static BackgroundTaskRunner _instance = null;
	List<Task> runningTasks = new List<Task>();
	Queue<Task> taskQueue = new Queue<Task>();

	public int MaxTasks { get; set; }

	// Get this singleton's unique instance.
	public static BackgroundTaskRunner Instance {
		get {
			if (_instance == null) {
                _instance = new BackgroundTaskRunner ();
                _instance.Init();
			}
			return _instance;
		}
	}

    public void DestroyInstance()
    {
		LanmeTiaEventDispatcher.Instance.onUpdate -= this.onUpdate;
        _instance = null;
    }

    public static void EnqueueTask(Task task)
    {
        Instance.QueueTask(task);
    }

    public void QueueTask(Task task)
    {
        // Only unstarted tasks may be queued; a task that is already running or finished throws.
        if (task.Status != TaskStatus.Initialized) {
            throw new InvalidOperationException();
        }

        lock (this.taskQueue)
        {
            this.taskQueue.Enqueue(task);
        }
    }

    void Init()
    {
        this.MaxTasks = 4;
	        LanmeTiaEventDispatcher.Instance.onUpdate += this.onUpdate;
    }

	private void onUpdate (object sender, LanmeTia.CustomEventArgs<string> a)
	{
        while (this.taskQueue.Count > 0 && this.runningTasks.Count < this.MaxTasks) {
            Task task;

            lock (this.taskQueue)
            {
                task = this.taskQueue.Dequeue();
            }

            this.runningTasks.Add(task);
        }

        // With MaxTasks 4 and six tasks queued, four start now. The other two wait until earlier
        // tasks return false here and free their slots.
        this.runningTasks.RemoveAll(task => !task.MoveNext());
	}
}
