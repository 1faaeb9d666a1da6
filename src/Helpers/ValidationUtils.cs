/*
 * Static validators that test strings against regular expressions, plus a network check and a word
 * counter. Most methods first reject null, empty or whitespace input and then run one pattern.
 * isServiceValidEmail, isServiceValidAllEmail, isValidArabicNumber, isIdentityNumber and the
 * English and Arabic alphabet checks have no such guard, so Regex.IsMatch throws
 * ArgumentNullException if they get null.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using Xamarin.Essentials;

namespace JaldeZo.Helpers
{
	public class ValidationUtils
	{
		/// <summary>
		/// Has no ^ or $ anchors, so a string passes if it holds two letters in a row anywhere,
		/// e.g. "a1bc" matches on "bc".
		/// </summary>
		static string NAME_PATTERN = @"[\p{L}]{2,50}";

		static string EMAIL_PATTERN  = @"^[_A-Za-z0-9-\+]+(\.[_A-Za-z0-9-]+)*@[A-Za-z0-9-]+(\.[A-Za-z0-9]+)*(\.[A-Za-z]{2,})$";
		static string All_EMAIL_PATTERN = @"^[a-zA-Z0-9._%+-]+(@gmail\.com|@outlook\.com|@hotmail\.com|@icloud\.com|@live\.com|@windowslive\.com|@yahoo\.com)$";
		/// <summary>
		/// Exactly ten digits beginning "05".
		/// </summary>
		static string MOBILE_PATTERN = @"^([0]{1}[5]{1}[0-9]{8})$";
		/// <summary>
		/// Exactly ten digits: a leading 0, then 1-9, then eight more.
		/// </summary>
		static string MOBILE = @"^([0]{1}[1-9]{1}[0-9]{8})$";
        /// <summary>
        /// Exactly nine digits, with no rule on the first one.
        /// </summary>
        static string Phone_PATTERN = @"^([0-9]{9})$";

		static string ArbicisValid=@"^[0-9]+$";

		static string IdentityNumber = @"^[0-9-]+$";

		/// <summary>
		/// Needs a digit, a lowercase and an uppercase letter, one of @#$%^&amp;+=, no whitespace,
		/// and at least eight characters in total.
		/// </summary>
		static string PASSWORD_PATTERN = @"^(?=.*[0-9])(?=.*[a-z])(?=.*[A-Z])(?=.*[@#$%^&+=])(?=\S+$).{8,}$";
		static string IP_PATTERN = @"^(([01]?\d\d?|2[0-4]\d|25[0-5])\.){3}([01]?\d\d?|2[0-4]\d|25[0-5])$";
		/// <summary>
		/// An optional +971, 00971 or 0 prefix, then one of the listed codes, then exactly seven
		/// digits, e.g. "+971501234567" splits into +971, 50 and 1234567.
		/// </summary>
		static string UAE_MobileNumber_PATTERN = @"^(?:\+971|00971|0)?(?:50|51|52|55|56|58|2|3|4|6|7|9)\d{7}$";
		/// <summary>
		/// Three space-separated parts. The third may itself hold spaces, so four or more words
		/// pass as long as the first two are single words.
		/// </summary>
		static string ARABIC_NAME_PATTERN = @"^([\u0600-\u06FF\.]{2,60} [\u0600-\u06FF\.]{2,60} [\u0600-\u06FF \.]{2,75})$";
		static string ENGLISH_NAME_PATTERN = @"^([a-zA-Z\.]{2,60} [a-zA-Z\.]{2,60} [a-zA-Z \.]{2,60})$";
		/// <summary>
		/// One word, a space, then a remainder that may hold spaces.
		/// </summary>
		static string GUARDIAN_NAME_PATTERN = @"^([a-zA-Z\.]{2,60} [a-zA-Z \.]{2,60})$";

		// Possible Emirates Id Pattern.
		static string EMIRATES_ID_PATTERN1 = @"^(784[0-9]{4}[0-9]{7}[0-9]{1})$";
		static string EMIRATES_ID_PATTERN2 = @"^(784-[0-9]{4}-[0-9]{7}-[0-9]{1})$";
		static string EMIRATES_ID_PATTERN3 = @"^(784\s[0-9]{4}\s[0-9]{7}\s[0-9]{1})$";
		/// <summary>
		/// The unescaped dot matches any single character, so this form also accepts other
		/// separators, e.g. "784/1234/1234567/1".
		/// </summary>
		static string EMIRATES_ID_PATTERN4 = @"^(784.[0-9]{4}.[0-9]{7}.[0-9]{1})$";

		/// <summary>
		/// The Arabic range here, 0621-064A, is narrower than the 0600-06FF block used in the name
		/// patterns.
		/// </summary>
		static string ALPHABETS_WITH_SPACES = @"^[a-zA-Z\u0621-\u064A ]+$";
		static string ENGLISH_ALPHABETS_WITH_SPACES = @"^[a-zA-Z ]+$";
		static string ARABIC_ALPHABETS_WITH_SPACES = @"^[\u0621-\u064A ]+$";

		/// <summary>
		/// In .NET, \w matches letters and digits from any script plus underscore, so this accepts
		/// more than Latin and Arabic.
		/// </summary>
		static string ALPHANUMERIC = @"^[\w\u0600-\u06FF ]+$";
		static string IELTS_SCORE = @"^([1-9])(\.\d{1})?$";

		static string EQUIVALENCY_DOCUMENT_NO = @"^[\d\-]+$";

		static string NUMERIC = @"^[\d]+$";

		public static bool isValidName(string name)
		{
			return !string.IsNullOrEmpty(name) && Regex.IsMatch(name, NAME_PATTERN);
		}

		public static bool isValidEmail(string mail)
		{
			return !string.IsNullOrEmpty(mail);
		}
		public static bool isEmail(string mail)
		{
			return !string.IsNullOrEmpty(mail) && Regex.IsMatch(mail, EMAIL_PATTERN);
		}
		public static bool isServiceValidEmail(string mail)
		{
			return Regex.IsMatch(mail, EMAIL_PATTERN);
		}

		public static bool isServiceValidAllEmail(string mail)
		{
			return Regex.IsMatch(mail, All_EMAIL_PATTERN);
		}

		public static bool isValidMobile(string mobile)
		{
			return !string.IsNullOrEmpty(mobile) && Regex.IsMatch(mobile, MOBILE_PATTERN) && Regex.IsMatch(mobile, ArbicisValid);
		}

		public static bool IsUAEMobileNumber(string mobile)
        {
			return !string.IsNullOrEmpty(mobile) && Regex.IsMatch(mobile, UAE_MobileNumber_PATTERN);
		}

		public static bool isValidationMobile(string mobile)
		{
			return !string.IsNullOrEmpty(mobile) && Regex.IsMatch(mobile, MOBILE);
		}
		public static bool isValidArabicNumber(string mobile)
		{
			return  Regex.IsMatch(mobile, ArbicisValid);
		}
		public static bool isIdentityNumber(string mobile)
		{
			return Regex.IsMatch(mobile, IdentityNumber);
		}
		public static bool isValidPhone(string Phone)
		{
			return !string.IsNullOrEmpty(Phone) && Regex.IsMatch(Phone, Phone_PATTERN);
		}
		public static bool isValidPassword(string password)
		{
			return !string.IsNullOrEmpty(password) && Regex.IsMatch(password, PASSWORD_PATTERN);
		}
		public static bool isValidIP(string ip)
		{
			return !string.IsNullOrEmpty(ip) && Regex.IsMatch(ip, IP_PATTERN);
		}

		/// <summary>
		/// True only with full internet access; constrained, local-only or unknown access counts as
		/// not connected.
		/// </summary>
		public static bool IsConnected
		{
			get{ return Connectivity.NetworkAccess == NetworkAccess.Internet; }
		}

		/// <summary>
		/// Counts the non-empty pieces between single spaces, so runs of spaces add no words, e.g.
		/// "a  b" gives 2. Only ' ' separates words, tabs do not, and null throws.
		/// </summary>
		public static  int NumberOfCount(string _line)
		{
			int count = 0;
			foreach (string word in _line.Split(' '))
			{
				if (!string.IsNullOrEmpty(word)) count++;
			}
			return count;
		}

		public static bool IsValidNumber(string value) => !string.IsNullOrWhiteSpace(value) && Regex.IsMatch(value, NUMERIC);

		/// <summary>
		/// Digits only, with a length of at most maxDigits, e.g. "0123" with maxDigits 3 fails on
		/// length even though its value is small.
		/// </summary>
		public static bool IsValidNumber(string value, int maxDigits)
        {
			if (string.IsNullOrEmpty(value) || string.IsNullOrWhiteSpace(value))
				return false;

			var isValidPattern = Regex.IsMatch(value, NUMERIC);

			var length = value.Length;
			if (isValidPattern && length <= maxDigits)
				return true;

			return false;
		}

		/// <summary>
		/// Same as the overload above, except the length must equal noOfDigits exactly.
		/// </summary>
		public static bool IsValidNumberOfDigits(string value, int noOfDigits)
        {
			if (string.IsNullOrEmpty(value) || string.IsNullOrWhiteSpace(value))
				return false;

			var isValidPattern = Regex.IsMatch(value, NUMERIC);

			var length = value.Length;
			if (isValidPattern && length == noOfDigits)
				return true;

			return false;
		}

		public static bool IsValidArabicName(string value)
        {
			if (string.IsNullOrEmpty(value) || string.IsNullOrWhiteSpace(value))
				return false;

			return Regex.IsMatch(value, ARABIC_NAME_PATTERN);
		}

		public static bool IsValidEnglishName(string value)
        {
			if (string.IsNullOrEmpty(value) || string.IsNullOrWhiteSpace(value))
				return false;

			return Regex.IsMatch(value, ENGLISH_NAME_PATTERN);
		}

		/// <summary>
		/// Accepts "784" then groups of 4, 7 and 1 digits, either run together or split by hyphens,
		/// whitespace or any one character.
		/// </summary>
		public static bool IsValidEmiratesId(string value)
        {
			if (string.IsNullOrEmpty(value) || string.IsNullOrWhiteSpace(value))
				return false;

			return Regex.IsMatch(value, EMIRATES_ID_PATTERN1) || 
				Regex.IsMatch(value, EMIRATES_ID_PATTERN2) ||
				Regex.IsMatch(value, EMIRATES_ID_PATTERN3) ||
				Regex.IsMatch(value, EMIRATES_ID_PATTERN4);
		}

		public static bool IsValidGuardianName(string value)
		{
			if (string.IsNullOrEmpty(value) || string.IsNullOrWhiteSpace(value))
				return false;

			return Regex.IsMatch(value, GUARDIAN_NAME_PATTERN);
		}

		/// <summary>
		/// Any text Int32.TryParse accepts, including a sign or surrounding whitespace, passes if
		/// its value is 1 to 2000 inclusive; null or non-numeric text gives false.
		/// </summary>
		public static bool IsValidEmSatScore(string value)
        {
			if (!Int32.TryParse(value, out int intValue))
				return false;

			return intValue >= 1 && intValue <= 2000;
		}

		public static bool IsValidAlphabeticWithSpaces(string value)
        {
			if (string.IsNullOrEmpty(value) || string.IsNullOrWhiteSpace(value))
				return false;

			return Regex.IsMatch(value, ALPHABETS_WITH_SPACES);
		}

		public static bool IsValidAlphaNumeric(string value)
        {
			if (string.IsNullOrEmpty(value) || string.IsNullOrWhiteSpace(value))
				return false;

			return Regex.IsMatch(value, ALPHANUMERIC);
		}

		/// <summary>
		/// One digit from 1 to 9 with an optional single decimal place, so "7.5" passes while
		/// "0.5", "10" and "7.25" fail.
		/// </summary>
		public static bool IsValidIELTSScore(string value)
        {
			if (string.IsNullOrEmpty(value) || string.IsNullOrWhiteSpace(value))
				return false;

			return Regex.IsMatch(value, IELTS_SCORE);
		}

		public static bool IsValidEnglishAlphabeticWithSpaces(string value)
        {
			return Regex.IsMatch(value, ENGLISH_ALPHABETS_WITH_SPACES);
		}

		public static bool IsValidArabicAlphabeticWithSpaces(string value)
        {
			return Regex.IsMatch(value, ARABIC_ALPHABETS_WITH_SPACES);
		}

		/// <summary>
		/// Digits and hyphens in any order, so "--" alone also passes.
		/// </summary>
		public static bool IsValidEquivalencyDocumentNumber(string value)
        {
			if (string.IsNullOrEmpty(value) || string.IsNullOrWhiteSpace(value))
				return false;

			return Regex.IsMatch(value, EQUIVALENCY_DOCUMENT_NO);
		}
    }
}
