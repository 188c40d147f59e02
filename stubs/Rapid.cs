// Stand-in for the controller's RAPID language rules, which are the maker's and can't be had here:
// identifier rules and reserved words.
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Dcl.Rapid
{
	public enum ValidIdentifierResult
	{
		NoError,
		ZeroLength,
		TooLong,
		InvalidCharacter
	}

	public static class Rapid
	{
		#region Data members

		private const int MaxIdentifierLength = 32;

		private static readonly HashSet<string> _reservedWords = new HashSet<string>(
			("ALIAS AND BACKWARD CASE CONNECT CONST DEFAULT DIV DO ELSE ELSEIF ENDFOR ENDFUNC ENDIF ENDMODULE "
			+ "ENDPROC ENDRECORD ENDTEST ENDTRAP ENDWHILE ERROR EXIT FALSE FOR FROM FUNC GOTO IF INOUT LOCAL MOD "
			+ "MODULE NOSTEPIN NOT NOVIEW OR PERS PROC RAISE READONLY RECORD RETRY RETURN STEP SYSMODULE TEST "
			+ "THEN TO TRAP TRUE TRYNEXT UNDO VAR VIEWONLY WHILE WITH XOR").Split(' '),
			StringComparer.OrdinalIgnoreCase);

		#endregion

		/// <summary>
		/// An identifier is a letter followed by letters, digits and underscores, at most 32 in all.
		/// </summary>
		public static ValidIdentifierResult IsValidIdentifier(string identifier)
		{
			if (identifier.Length == 0)
			{
				return ValidIdentifierResult.ZeroLength;
			}
			if (identifier.Length > MaxIdentifierLength)
			{
				return ValidIdentifierResult.TooLong;
			}
			for (int i = 0; i < identifier.Length; i++)
			{
				char c = identifier[i];
				bool letter = (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z');
				if (!letter && (i == 0 || !((c >= '0' && c <= '9') || c == '_')))
				{
					return ValidIdentifierResult.InvalidCharacter;
				}
			}
			return ValidIdentifierResult.NoError;
		}

		public static bool IsReservedWord(string word)
		{
			return _reservedWords.Contains(word);
		}
	}
}
