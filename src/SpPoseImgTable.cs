/*
 * One XML row mapping a normal-pose sprite name to its special-pose name.
 */
using UnityEngine;
using System.Xml.Serialization;

public class SpPoseImgTable
{
	public string NmPose;
	public string SpPose;
}
