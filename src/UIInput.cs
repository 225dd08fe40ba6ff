/*
 * Extends InputField to pass the current text to an optional callback after the base submit
 * handling.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Serialization;
using UnityEngine.Events;

public class UIInput : InputField
{
	public Action<string> m_onSubmit;

	
	public override void OnSubmit (BaseEventData eventData)
	{
		base.OnSubmit (eventData);
		if (m_onSubmit != null)
		m_onSubmit (text);
	}

}
