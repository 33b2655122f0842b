/*
 * Minimal JSON reader and writer. decode_json walks a char array with a shared index, and
 * next_token skips whitespace and classifies the next character or keyword. look_ahead peeks the
 * same way on a copy of the index, and parse_value dispatches to the object, array, string and
 * number parsers, which call back into parse_value for nested values. Objects become Hashtable,
 * arrays ArrayList, numbers double, and literals bool or null. encode_json writes the reverse into
 * a StringBuilder and yields null when a value has no JSON form. The last input and error position
 * live in static fields shared by every call.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

public static class JSONUtility {
	#region Parsing
	/// <summary>
	/// Only the builder's starting size; longer output grows it.
	/// </summary>
	private const int BUILDER_CAPACITY = 2000;

	/// <summary>
	/// Token codes returned by next_token and look_ahead; TOKEN_NONE means end of input or a
	/// character that starts no token.
	/// </summary>
	private const int TOKEN_COLON        = 5;
	private const int TOKEN_COMMA        = 6;
	private const int TOKEN_CURLY_CLOSE  = 2;
	private const int TOKEN_CURLY_OPEN   = 1;
	private const int TOKEN_FALSE        = 10;
	private const int TOKEN_NONE         = 0;
	private const int TOKEN_NULL         = 11;
	private const int TOKEN_NUMBER       = 8;
	private const int TOKEN_SQUARED_CLOSE= 4;
	private const int TOKEN_SQUARED_OPEN = 3;
	private const int TOKEN_STRING       = 7;
	private const int TOKEN_TRUE         = 9;
	
	/// <summary>
	/// Holds the most recent decode_json input, from which get_last_error_snippet cuts its excerpt.
	/// </summary>
	private static string s_last_decode  = string.Empty;
	/// <summary>
	/// -1 means the last decode succeeded; any other value is the index where parsing stopped.
	/// </summary>
	private static int s_last_error_index = -1;
	
	/// <summary>
	/// Null is returned for a JSON null and also for input that does not parse, such as a first
	/// token that starts no value. s_last_error_index then holds -1 or the position where parsing
	/// stopped.
	/// </summary>
	public static object decode_json(string json) {
		JSONUtility.s_last_decode = json;
		
		if (json == null) {
			return null;
		}
		
		char[] charArray   = json.ToCharArray();
		int index      = 0;
		bool success = true;
		
		object result = JSONUtility.parse_value(charArray, ref index, ref success);
		
		if (success) {
			JSONUtility.s_last_error_index = -1;
		} else {
			// Sub-parsers move the index by ref, so this is where the failing one left it.
			JSONUtility.s_last_error_index = index;
		}
		
		return result;
	}
	
	public static string encode_json(object json) {
		StringBuilder builder = new StringBuilder(JSONUtility.BUILDER_CAPACITY);
		// Any value the serializer rejects, even deep in a nested list or dictionary, discards the
		// partial output and yields null.
		return JSONUtility.serialize_value(json, builder) ? builder.ToString() : null;
	}
	
	private static void eat_whitespace(char[] json, ref int index) {
		while (index < json.Length) {
			// Only space, tab, newline and carriage return count as whitespace.
			if (" \t\n\r".IndexOf(json[index]) == -1) {
				break;
			}
			
			index++;
		}
	}
	
	/// <summary>
	/// Returns up to 21 characters around the last error, from 5 before the error index to 15
	/// after, clipped to the input. For an error at 2 in a 10-character input, start -3 clips to 0
	/// and end 17 clips to 9, giving all 10 characters.
	/// </summary>
	private static string get_last_error_snippet() {
		if (LastDecodeSuccessful) {
			return string.Empty;
		}
		
		int startIndex = JSONUtility.LastErrorIndex - 5;
		int endIndex = JSONUtility.LastErrorIndex + 15;
		
		if (startIndex < 0) {
			startIndex = 0;
		}
		if (endIndex >= JSONUtility.s_last_decode.Length) {
			endIndex = JSONUtility.s_last_decode.Length - 1;
		}
		
		return JSONUtility.s_last_decode.Substring(startIndex, endIndex - startIndex + 1);
	}
	
	/// <summary>
	/// Accepts any run of digits, signs, dots and exponent letters and leaves validation to
	/// parse_number. For "12.5," starting at 0 it returns 3.
	/// </summary>
	private static int get_last_index_of_number(char[] json, int index) {
		int lastIndex;
		
		for (lastIndex = index; lastIndex < json.Length; lastIndex++) {
			if ("0123456789+-.eE".IndexOf(json[lastIndex]) == -1) {
				break;
			}
		}
		
		// The loop stops one past the last accepted character, hence the minus one.
		return lastIndex - 1;
	}
	
	private static int look_ahead(char[] json, int index) {
		// next_token advances its ref argument, so peeking on a copy leaves the caller's index
		// untouched.
		int pI = index;
		return JSONUtility.next_token(json, ref pI);
	}

	private static int next_token(char[] json, ref int index) {
		JSONUtility.eat_whitespace(json, ref index);
		
		// At end of input TOKEN_NONE is returned with the index unchanged.
		if (index != json.Length) {
			char pC = json[index];
			// Single-character tokens are consumed here; for strings and numbers parse_value peeks
			// instead, so their own parsers still see the first character.
			index++;
			
			int remainder;
			
			switch (pC) {
			case '"':
				return JSONUtility.TOKEN_STRING;
			case ',':
				return JSONUtility.TOKEN_COMMA;
			case '-':
			case '0':
			case '1':
			case '2':
			case '3':
			case '4':
			case '5':
			case '6':
			case '7':
			case '8':
			case '9':
				return JSONUtility.TOKEN_NUMBER;
			case ':':
				return JSONUtility.TOKEN_COLON;
			case '[':
				return JSONUtility.TOKEN_SQUARED_OPEN;
			case ']':
				return JSONUtility.TOKEN_SQUARED_CLOSE;
			case '{':
				return JSONUtility.TOKEN_CURLY_OPEN;
			case '}':
				return JSONUtility.TOKEN_CURLY_CLOSE;
			default:
				// Steps back so the keyword checks start at this character; if no keyword matches,
				// the index stays on it and TOKEN_NONE is returned.
				index--;
			
				remainder = json.Length - index;
			
				// Each check first makes sure enough characters remain, so the comparisons never
				// read past the array; characters after the keyword are left for the next token.
				if (remainder >= 5) {
					if (json[index]     == 'f' &&
						json[index + 1] == 'a' &&
						json[index + 2] == 'l' &&
						json[index + 3] == 's' &&
						json[index + 4] == 'e') {
						index += 5;
						return JSONUtility.TOKEN_FALSE;
					}
				}
			
				if (remainder >= 4) {
					if (json[index]     == 't' &&
						json[index + 1] == 'r' &&
						json[index + 2] == 'u' &&
						json[index + 3] == 'e') {
						index += 4;
						return JSONUtility.TOKEN_TRUE;
					}
				}
			
				if (remainder >= 4) {
					if (json[index]     == 'n' &&
						json[index + 1] == 'u' &&
						json[index + 2] == 'l' &&
						json[index + 3] == 'l') {
						index += 4;
						return JSONUtility.TOKEN_NULL;
					}
				}
			
				break;
			}
		}
		
		return JSONUtility.TOKEN_NONE;
	}
	
	/// <summary>
	/// The first next_token consumes the opening bracket. Commas are consumed as they come and
	/// values are appended in order until the closing bracket. Running out of input or a failing
	/// element returns null, which parse_value reports as failure.
	/// </summary>
	private static ArrayList parse_array(char[] json, ref int index) {
		ArrayList pArrayList = new ArrayList();
		JSONUtility.next_token(json, ref index);
		
		bool escaping = false;
		
		while (!escaping) {
			int token = JSONUtility.look_ahead(json, index);
			
			if (token == JSONUtility.TOKEN_NONE) {
				return null;
			}
			
			if (token == JSONUtility.TOKEN_COMMA) {
				JSONUtility.next_token(json, ref index);
			} else {
				if (token == JSONUtility.TOKEN_SQUARED_CLOSE) {
					JSONUtility.next_token(json, ref index);
					return pArrayList;
				}
				
				bool success = true;
				object node = JSONUtility.parse_value(json, ref index, ref success);
				
				if (!success) {
					return null;
				}
				
				pArrayList.Add(node);
			}
		}
		
		return pArrayList;
	}
	
	private static double parse_number(char[] json, ref int index, ref bool success) {
		JSONUtility.eat_whitespace(json, ref index);
		
		int lastIndex = JSONUtility.get_last_index_of_number(json, index);
		// For "-3.5e2]" read from 0, lastIndex is 5 and charLength 6, and index moves to 6, the
		// bracket.
		int charLength = (lastIndex - index) + 1;
		
		char[] charArray = new char[charLength];
		Array.Copy(json, index, charArray, 0, charLength);
		index = lastIndex + 1;
		
		// Invariant culture makes "1.5" parse the same in every locale. The result is always
		// double, even for integers; text that is no number, such as "-", is a failure.
		double number;
		success = Double.TryParse(new string(charArray), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out number);
		return number;
	}
	
	/// <summary>
	/// Consumes the opening brace, then reads key, colon and value groups until the closing brace;
	/// end of input or any failing part returns null.
	/// </summary>
	private static Hashtable parse_object(char[] json, ref int index) {
		Hashtable pHashtable = new Hashtable();
		
		JSONUtility.next_token(json, ref index);
		bool escaping = false;
		
		while (!escaping) {
			int token = JSONUtility.look_ahead(json, index);
			
			switch (token) {
			case JSONUtility.TOKEN_NONE:
				return null;
			case JSONUtility.TOKEN_COMMA:
				JSONUtility.next_token(json, ref index);
				continue;
			case JSONUtility.TOKEN_CURLY_CLOSE:
				JSONUtility.next_token(json, ref index);
				return pHashtable;
			default:
				string name = JSONUtility.parse_string(json, ref index);
			
				if (name == null) {
					return null;
				}
			
				// A key not followed by a colon fails the whole object.
				if (JSONUtility.next_token(json, ref index) != JSONUtility.TOKEN_COLON) {
					return null;
				}
			
				bool success = true;
				object node = JSONUtility.parse_value(json, ref index, ref success);
			
				if (!success) {
					return null;
				}
			
				// A repeated key keeps the last value, since the assignment replaces the earlier
				// entry.
				pHashtable[name] = node;
				break;
			}
		}
		
		return pHashtable;
	}
	
	private static string parse_string(char[] json, ref int index) {
		string parsedString = string.Empty;

		JSONUtility.eat_whitespace(json, ref index);
		
		// Consumes the opening quote.
		char currentChar = json[index++];
		
		bool escaping = false;
		
		while (!escaping) {
			if (index == json.Length) {
				break;
			}
			
			currentChar = json[index++];
			
			if (currentChar == '"') {
				// Reaching the closing quote is the only way escaping becomes true, which the
				// check below treats as success.
				escaping = true;
				break;
			}
			
			if (currentChar == '\\') {
				if (index == json.Length) {
					break;
				}
				
				currentChar = json[index++];
				
				if (currentChar == '"') {
					parsedString += '"';
				} else if (currentChar == '\\') {
					parsedString += '\\';
				} else if (currentChar == '/') {
					parsedString += '/';
				} else if (currentChar == 'b') {
					parsedString += '\b';
				} else if (currentChar == 'f') {
					parsedString += '\f';
				} else if (currentChar == 'n') {
					parsedString += '\n';
				} else if (currentChar == 'r') {
					parsedString += '\r';
				} else if (currentChar == 't') {
					parsedString += '\t';
				} else if (currentChar == 'u') {
					int remainingLength = json.Length - index;
					
					if (remainingLength < 4) {
						break;
					}
					
					char[] hexDigits = new char[4];
					Array.Copy(json, index, hexDigits, 0, 4);
					
					uint codePoint;
					// Four hex digits such as 00e9 become one UTF-16 char; the index moves past
					// them only after they parse.
					if (!UInt32.TryParse(new string(hexDigits), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out codePoint)) {
						break;
					}
					parsedString += (char)codePoint;

					index += 4;
				}
			} else {
				parsedString += currentChar;
			}
		}
		
		if (!escaping) {
			return null;
		}
		 
		return parsedString;
	}

	private static object parse_value(char[] json, ref int index, ref bool success) {
		object node;
		// Dispatches on the peeked token without consuming it, so each parser sees its own opening
		// character. An object, array or string that their parser refuses (null) is a failure.
		switch (JSONUtility.look_ahead(json, index)) {
		case JSONUtility.TOKEN_CURLY_OPEN:
			node = JSONUtility.parse_object(json, ref index);
			success = node != null;
			return node;
		case JSONUtility.TOKEN_SQUARED_OPEN:
			node = JSONUtility.parse_array(json, ref index);
			success = node != null;
			return node;
		case JSONUtility.TOKEN_STRING:
			node = JSONUtility.parse_string(json, ref index);
			success = node != null;
			return node;
		case JSONUtility.TOKEN_NUMBER:
			double number = JSONUtility.parse_number(json, ref index, ref success);
			// A number that fails to parse has already set success to false and yields null.
			return success ? (object)number : null;
		case JSONUtility.TOKEN_TRUE:
			JSONUtility.next_token(json, ref index);
			// Boolean.Parse ignores case, so these give true and false.
			return Boolean.Parse("TRUE");
		case JSONUtility.TOKEN_FALSE:
			JSONUtility.next_token(json, ref index);
			return Boolean.Parse("FALSE");
		case JSONUtility.TOKEN_NULL:
			JSONUtility.next_token(json, ref index);
			// A JSON null returns null with success still true; only the flag tells it apart from
			// a failure.
			return null;
		default:
			success = false;
			return null;
		}
	}
	#endregion
	
	#region Serialization
	private static bool serialize_idictionary(IDictionary dict, StringBuilder builder) {
		builder.Append("{");
		
		// comma is true only before the first entry, so ", " goes between entries with none in
		// front.
		bool comma  = true;
		
		IDictionaryEnumerator enumerator = dict.GetEnumerator();
		
		while (enumerator.MoveNext()) {
			DictionaryEntry node = (DictionaryEntry)enumerator.Current;
			
			if (!comma) {
				builder.Append(", ");
			}
			
			// Keys are written through ToString, so a numeric key 5 becomes "5".
			JSONUtility.serialize_string(node.Key.ToString(), builder);
			
			builder.Append(":");
			
			// On failure it returns before the closing brace; encode_json then drops the builder's
			// contents.
			if (!JSONUtility.serialize_value(node.Value, builder)) {
				return false;
			}
			
			comma = false;
		}
		
		// The enumerator is disposed only when it implements IDisposable.
		IDisposable disposable = enumerator as IDisposable;
		
		if (disposable != null) {
			disposable.Dispose();
		}
		
		builder.Append("}");
		return true;
	}
	
	private static bool serialize_ilist(IList list, StringBuilder builder) {
		builder.Append("[");
		bool comma = true;
		
		int index;
		for(index = 0; index < list.Count; ++index) {
			object node = list[index];
			
			if (!comma) {
				builder.Append(", ");
			}
			
			if (!JSONUtility.serialize_value(node, builder)) {
				return false;
			}
			
			comma = false;
		}
		
		builder.Append("]");
		return true;
	}
	
	private static void serialize_number(object number, StringBuilder builder) {
		builder.Append(Convert.ToString(number, CultureInfo.InvariantCulture));
	}
	
	private static bool serialize_object_or_array(object objectOrArray, StringBuilder builder) {
		if (objectOrArray is IDictionary) {
			return JSONUtility.serialize_idictionary((IDictionary)objectOrArray, builder);
		}
		
		// Returns false for anything that is neither an IDictionary nor an IList.
		return objectOrArray is IList && JSONUtility.serialize_ilist((IList)objectOrArray, builder);
	}
	
	private static void serialize_string(string aString, StringBuilder builder) {
		builder.Append("\"");
		
		char[] charArray = (aString != null ? aString.ToCharArray() : string.Empty.ToCharArray());
		
		int index;
		for(index = 0; index < charArray.Length; ++index) {
			char pC = charArray[index];
			
			switch(pC) {
			case '"':
				builder.Append("\\\"");
				continue;
			case '\\':
				builder.Append("\\\\");
				continue;
			case '\b':
				builder.Append("\\b");
				continue;
			case '\f':
				builder.Append("\\f");
				continue;
			case '\n':
				builder.Append("\\n");
				continue;
			case '\r':
				builder.Append("\\r");
				continue;
			case '\t':
				builder.Append("\\t");
				continue;
			default:
				int i = Convert.ToInt32(pC);
				
				if (i >= 32 && i <= 126) {
					builder.Append(pC);
				} else {
					builder.Append("\\u" + Convert.ToString(i, 16).PadLeft(4, '0'));
				}
				
				break;
			}
		}
		
		builder.Append("\"");
	}
	
	/// <summary>
	/// Returns false only for a value of a type it cannot write, and the nested writers pass that
	/// failure up.
	/// </summary>
	private static bool serialize_value(object value, StringBuilder builder) {
		if (value == null) {
			builder.Append("null");
		} else if (value is string) {
			JSONUtility.serialize_string((string)value, builder);
		} else if (value is char) {
			JSONUtility.serialize_string(Convert.ToString((char)value), builder);
		} else if (value is Decimal) {
			// Decimal is written as a quoted string formatted in the current culture, whereas
			// other numbers go through serialize_number with the invariant culture.
			JSONUtility.serialize_string(Convert.ToString((Decimal)value), builder);
		} else if (value is IDictionary) {
			return JSONUtility.serialize_idictionary((IDictionary)value, builder);
		} else if (value is IList) {
			return JSONUtility.serialize_ilist((IList)value, builder);
		} else if (value is bool && (bool)value) {
			builder.Append("true");
		} else if (value is bool && !(bool)value) {
			builder.Append("false");
		} else if (MiniJsonExtensions.is_numeric_type(value)) {
			JSONUtility.serialize_number(value, builder);
		} else {
			return false;
		}
		
		return true;
	}
	#endregion
	
	/// <summary>
	/// True when the last decode set the error index to -1.
	/// </summary>
	private static bool LastDecodeSuccessful {
		get { return JSONUtility.s_last_error_index == -1; }
	}

	private static int LastErrorIndex {
		get { return JSONUtility.s_last_error_index; }
	}
}
