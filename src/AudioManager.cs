/*
 * Plays the player fish's voice lines through Fabric. A dialog sequence posts its events one after
 * another, each once the one before has ended, and emits VOSequenceCompleteSignal on the frame
 * after the last has ended. A new sequence stops and replaces the running one, unless it is asked
 * to append (replaceCurrent false), as the cutscenes' AddVOToSequence handlers do. A line stopped
 * from outside, as a cutscene skip does, ends its sequence without completing it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Bombe;
using Fabric;

public class AudioManager : Singleton<AudioManager>
{
	public Signal VOSequenceCompleteSignal = new Signal();

	private Queue<string> _sequence = new Queue<string>();
	private string _currentEvent;
	private bool _isSequencePlaying;

	public void PlayDoryDialogSequence(string[] eventNames, bool replaceCurrent = true)
	{
		if (replaceCurrent)
		{
			StopSequence();
		}
		foreach (var eventName in eventNames)
		{
			_sequence.Enqueue(eventName);
		}
		if (!_isSequencePlaying)
		{
			_isSequencePlaying = true;
			if (_sequence.Count > 0)
			{
				PlayNext();
			}
		}
	}

	public void PlayDoryDialogSequence(string eventName, bool replaceCurrent = true)
	{
		PlayDoryDialogSequence(new string[] { eventName }, replaceCurrent);
	}

	public void PlayDoryDialog(string eventName)
	{
		EventManager.Instance.PostEvent(eventName);
	}

	public void PlayDoryDialog(string eventName, float delayInSeconds)
	{
		StartCoroutine(PlayDoryDialogAfter(eventName, delayInSeconds));
	}

	private IEnumerator PlayDoryDialogAfter(string eventName, float delayInSeconds)
	{
		yield return new WaitForSeconds(delayInSeconds);
		PlayDoryDialog(eventName);
	}

	private void Update()
	{
		if (!_isSequencePlaying || (_currentEvent != null && EventManager.Instance.IsEventActive(_currentEvent)))
		{
			return;
		}
		if (_sequence.Count > 0)
		{
			PlayNext();
		}
		else
		{
			_currentEvent = null;
			_isSequencePlaying = false;
			VOSequenceCompleteSignal.Emit();
		}
	}

	private void PlayNext()
	{
		_currentEvent = _sequence.Dequeue();
		if (!EventManager.Instance.PostEventNotify(_currentEvent, OnDialogNotify))
		{
			Debug.LogWarning("AudioManager: could not play dialog " + _currentEvent);
			_currentEvent = null;
		}
	}

	private void OnDialogNotify(EventNotificationType type, string eventName, object info, GameObject gameObject)
	{
		if (type == EventNotificationType.OnStop && eventName == _currentEvent)
		{
			_currentEvent = null;
			StopSequence();
		}
	}

	private void StopSequence()
	{
		if (_currentEvent != null)
		{
			EventManager.Instance.PostEvent(_currentEvent, EventAction.StopSound);
		}
		_sequence.Clear();
		_currentEvent = null;
		_isSequencePlaying = false;
	}
}
