/*
 * Plain data types that describe, per platform, the latest game version, its store link, whether
 * the update is forced and a message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ListPlatformGameVersion
{
	public List<PlatformGameVersion> PlatFormGameVersions { get; set; }
}

public class PlatformGameVersion
{
	public enum Platform
	{
		Android,
		Ios,
		Windowphone,
		Blacberry
	}

	public Platform PlatformType { get; set; }

	public string Version { get; set; }

	public string StoreUrl { get; set; }

	public bool ForceUpdate { get; set; }

	public string Message { get; set; }
}
