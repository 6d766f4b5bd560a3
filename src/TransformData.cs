/*
 * Captures a transform's world and local position, rotation, scale and parent at one moment; the
 * vectors and quaternions are copied structs, but the parent stays a live reference.
 */
using UnityEngine;

public class TransformData
{
	public Vector3 m_position;
	public Quaternion m_rotation;
	public Vector3 m_localPosition;
	public Vector3 m_localScale;
	public Quaternion m_localRotation;

	public Transform m_parent;
	
	public static TransformData Clone(Transform transform) {
		TransformData data = new TransformData
		{
			m_position = transform.position,
			m_localPosition = transform.localPosition,
			m_rotation = transform.rotation, 
			m_localRotation = transform.localRotation,
			m_localScale = transform.localScale,
			m_parent = transform.parent
		};
		return data;
	}
}
