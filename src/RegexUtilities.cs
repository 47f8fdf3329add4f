using System;
using System.Globalization;
using System.Text.RegularExpressions;

public class RegexUtilities
{
	bool invalid = false;

	public RegexUtilities(){}

	/// <summary>
	/// Returns false for null or empty input, for a domain that cannot be converted to ASCII, and
	/// for any regex exception.
	/// </summary>
	public bool IsValidEmail(string strIn)
	{
		invalid = false;
		if(String.IsNullOrEmpty(strIn))
			return false;

		// Use IdnMapping class to convert Unicode domain names.
		try {
			// Rewrites everything after the first '@' through DomainMapper, so Unicode domains are
			// checked in their ASCII form.
			strIn = Regex.Replace(strIn, @"(@)(.+)$", this.DomainMapper);

		} catch {
			return false;
		}

		// DomainMapper reports a bad domain through this field instead of throwing, so it must be
		// reset before each call.
		if (invalid)
			return false;

		// Return true if strIn is in valid e-mail format.
		try {
			return Regex.IsMatch(strIn,
				@"^(?(" + "\"" + @")(" + "\"" + @".+?(?<!\\)" + "\"" + @"@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
				@"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$",
				RegexOptions.IgnoreCase);

		} catch {
			return false;
		}
	}

	/// <summary>
	/// Group 1 is the '@' and group 2 the domain; the '@' is put back in front of the converted
	/// domain.
	/// </summary>
	private string DomainMapper(Match match)
	{
		// IdnMapping class with default property values.
		IdnMapping idn = new IdnMapping();

		string domainName = match.Groups[2].Value;

		try {

			domainName = idn.GetAscii(domainName);

		} catch (ArgumentException) {
			invalid = true;
		}
		return match.Groups[1].Value + domainName;
	}
}
