/*
 * Declares three single-method contracts: a string check, a HandRecord-to-IntPtr conversion and a
 * player-string-to-ParsedTitle lookup.
 */
namespace App.Hud.Display
{
	using System;

	using App.Choices;
	using HandModels;


	public interface IValidator
	{
		bool Validate(string s);
	}

	public interface IConverter2
	{
		IntPtr Convert(HandModels.HandRecord action);
	}

	public interface IResolver
	{
		ParsedTitle Resolve(string player);
	}
}
