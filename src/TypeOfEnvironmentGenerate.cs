/*
 * Two environment modes: Generate or Translate, Generate being default.
 */
using UnityEngine;

public enum TypeOfEnvironmentGenerate
{
	Generate,
	Translate
}
