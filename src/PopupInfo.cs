/*
 * Holds a popup's title and description, overwriting baseType in Awake from the sibling ALife.
 */
using System;
using UnityEngine;

[Serializable, RequireComponent(typeof(SphereCollider))]
public class PopupInfo : MonoBehaviour
{
	public BaseType baseType;
	public string title;
	[TextArea]
	public string desc;
	[HideInInspector]
	public IPopup popup;
	
	void Awake()
	{
		baseType = (BaseType)GetComponent<ALife>().WBaseType;
	}
}
