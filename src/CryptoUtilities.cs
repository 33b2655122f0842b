using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Text;

public class CryptoUtilities
{
	// Protected constants
	protected const int ARC4_EVEN_BIT_CHECKER = 1;
	protected const float ARC4_STR_LENGTH_DECODED_DIV = 0.5f;
	protected const int CHAR_START_NUM = 0x30;
	protected const string INT_SETTING_ADD = "SALT_PLACEHOLDER";
	protected const string INTERNAL_SETTINGS_ID = "gc_internal_id";
	protected const int RANDOM_SALT_MAX = 15;
	protected const int RANDOM_SALT_MIN = 0;
	protected const int SALT_LENGTH = 3;

	// Protected static variables
	protected readonly static byte[] hex_lookup = { //0-9  A-Z
		0x00, 0x01, 0x02, 0x03, 0x04, 0x05,
		0x06, 0x07, 0x08, 0x09,
		0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
		0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F,
		0x00
	};
	protected static string s_encrypt_key = string.Empty;
	protected readonly static char[] s_key_codes = { 'F', '0', 'E', '1', 'D', '2', 'C', '3',
	    'B', '4', 'A', '5', '9', '6', '8', '7' };

	public static byte[] dehexify_string( string data )
	{
		if( string.IsNullOrEmpty( data ) ||
			( data.Length & ARC4_EVEN_BIT_CHECKER ) != 0 )
		{
			return null;
		}
		//	ALL CAPS
		data = data.ToUpper();

		//	Setup our setup encrypted string
		byte[] result = new byte[ (int)(data.Length * ARC4_STR_LENGTH_DECODED_DIV) ];

		//	Build out the encrypted string
		int curIndex = 0;
		for( int i = 0; i < data.Length; i++ )
		{
			//	Get the first hex value
			byte result_byte = hex_lookup[ data[ i++ ] - CHAR_START_NUM ];

			//	Get the second hex value
			byte result_nibble = hex_lookup[ data[ i ] - CHAR_START_NUM ];

			//	Nibble value goes into the bottom 4 bites and the byte value goes into the top 4
			result[ curIndex ] = ( byte )( result_byte << 4 | result_nibble );
			++curIndex;
		}

		//	Good ol' default
		return result;
	}

	public static string encrypt_key()
	{
		//	This method gets the key used for hashing and encrypting.
		//	Locally stored or from the device
		if( string.IsNullOrEmpty( s_encrypt_key ) )
		{
			//	Setup an md5 crypted device id
			string md5_hash = string.Empty;
			if( PlayerPrefs.HasKey( INTERNAL_SETTINGS_ID ) == true )
			{
				md5_hash = PlayerPrefs.GetString( INTERNAL_SETTINGS_ID );
			}
			else
			{
				md5_hash = gc_md5( DeviceUtilities.get_vendor_id() );
				PlayerPrefs.SetString( INTERNAL_SETTINGS_ID, md5_hash );
				PlayerPrefs.Save();
			}

			s_encrypt_key = md5_hash + INT_SETTING_ADD;
		}

		return s_encrypt_key;
	}

	public static string gc_hash_crypt( string key, string[] data )
	{
		return _gcapi_crypt( key, data, data.Length );
	}

	public static string gc_md5( string to_encrypt )
	{
		return _gcapi_md5_string( to_encrypt );
	}

	public static bool gc_rc4_byte_decrypt( byte[] data, string key )
	{
		// The native call works on unmanaged memory. Every path frees it, including the failure
		// path.
		IntPtr unmanaged = Marshal.AllocHGlobal( data.Length );
		Marshal.Copy( data, 0, unmanaged, data.Length );

		// A count of 0 means failure, and the array is then left unchanged.
		int result_count = _gcapi_arc4_byte_decrypt( key, unmanaged, data.Length );
		if( result_count == 0 )
		{
			Marshal.FreeHGlobal( unmanaged );
			return false;
		}

		// Only result_count bytes are copied back into the caller's array, which is modified in
		// place.
		Marshal.Copy( unmanaged, data, 0, result_count );
		Marshal.FreeHGlobal( unmanaged );
		return true;
	}

	public static bool gc_rc4_byte_encrypt( byte[] data, string key )
	{
		//	We should be able to copy the array
		IntPtr unmanaged = Marshal.AllocHGlobal( data.Length );
		Marshal.Copy( data, 0, unmanaged, data.Length );

		//	Get the show crypt'd
		int result_count = _gcapi_arc4_byte_encrypt( key, unmanaged, data.Length );
		if( result_count == 0 )
		{
			Marshal.FreeHGlobal( unmanaged );
			return false;
		}

		//	Copy the results onto the array
		Marshal.Copy( unmanaged, data, 0, result_count );
		Marshal.FreeHGlobal( unmanaged );
		return true;
	}

	public static string gc_rc4_decrypt( string key, string encoded )
	{
		return _gcapi_arc4_decrypt( key, encoded );
	}

	public static string gc_rc4_encrypt( string key, string decoded )
	{
		return _gcapi_arc4_encrypt( key, decoded );
	}

	public static string generate_crypt_salt()
	{
		//	Random a spot for these two characters at random from our (shuffled) crypt
		//	characters to choose at random.
		char[] key = new char[ SALT_LENGTH ];
		// The last slot holds a NUL character, so the string always has length 3 with two random
		// characters.
		key[ ( SALT_LENGTH - 1 ) ] = '\x0';
		key[ 0 ] = s_key_codes[ UnityEngine.Random.Range( RANDOM_SALT_MIN, RANDOM_SALT_MAX + 1 ) ];
		key[ 1 ] = s_key_codes[ UnityEngine.Random.Range( RANDOM_SALT_MIN, RANDOM_SALT_MAX + 1 ) ];
		return new string( key );
	}

	public static string hexify_bytes( byte[] data )
	{
		if( data == null )
		{
			return string.Empty;
		}
		StringBuilder sb = new StringBuilder();
		for( int i = 0; i < data.Length; i++ )
		{
			// Two uppercase hex digits per byte. This output is accepted by dehexify_string.
			sb.AppendFormat( "{0:X2}", data[ i ] );
		}
		return sb.ToString();
	}

	[DllImport ("NativeUtilities")]
	private static extern int _gcapi_arc4_byte_decrypt( string key, IntPtr data, int data_len );

	[DllImport ("NativeUtilities")]
	private static extern int _gcapi_arc4_byte_encrypt( string key, IntPtr data, int data_len );

	[DllImport ("NativeUtilities")]
	private static extern string _gcapi_arc4_decrypt( string key, string data );

	[DllImport ("NativeUtilities")]
	private static extern string _gcapi_arc4_encrypt( string key, string data );

	[DllImport ("NativeUtilities")]
	private static extern string _gcapi_crypt( string key, string[] data, int num_items );

	[DllImport ("NativeUtilities")]
	private static extern string _gcapi_md5_string( string str_to_hash );
}
