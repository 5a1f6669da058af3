/*
 * Declares an empty command type with only a parameterless constructor.
 */
using UnityEngine;

public class ShowIAPTeaserCommand
{
	public ShowIAPTeaserCommand()
	{
	}
}
