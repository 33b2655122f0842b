using System;
using System.Collections;
using System.Text;
using UnityEngine;

public class IAPReceiptValidator : GCServerCall
{
	// other Keys
	protected const string	UUID_KEY					= "uuid";
	protected const string  TIMESTAMP_KEY				= "timestamp";
	protected const string	STORE_PATH					= "store.php";
	protected const string	STATUS_KEY					= "status";
	protected const string	RECEIPT_KEY					= "receipt";
	protected const string	PRODUCT_KEY					= "product_id";
	protected const string	PLATFORM_KEY				= "platform_id"; // 1 == Apple, 2 == Google
	protected const string	VERIFY_KEY					= "verify";
	protected const string	CODE_KEY					= "code";
	protected const string	BUILD_KEY					= "build"; 

	public enum VerificationCodes
	{	
		Validated	= 0,
		UseCountExceeded					 = 42000,
		Invalidated							 = 42001,
		ProviderServerUnreachable			 = 42004,
		ValidationDisabled					 = 42009,
		ProductMismatch						 = 42012,
		ServerError			 				 = 42013,
	}

	public enum Platforms
	{
		None = 0,
		Apple = 1,
		Google = 2,
		Amazon = 3
	}
    
    public IAPReceiptValidator()
    {
        // Nothing to do
    }

	// Security code that is passed to the server and back to ensure that the server
	// is indeed returning this info to the correct request
	protected string Code
	{
		get;
		set;
	}

	public Platforms Platform
	{
		get;
		set;
	}

    public string Receipt
    {
        get;
        set;
    }

	public VerificationCodes ServerCode
	{
		get;
		private set;
	}

	//only really valid if Valid is true
	public bool ServerValidated
	{
		get;
		private set;
	}

    public string SKU
    {
        get;
        set;
    }

	public TransactionInfo TransactionInfo
	{
		get;
		set;
	}

	public bool Valid
	{
		get;
		private set;
	}

	protected void call_finished()
	{
		if (m_call_finished != null)
			m_call_finished(this);
	}

	/// <summary>
	/// Generates the code that is used to secure the messages from this client
	/// and the server.
	/// </summary>
	/// <returns></returns>
	protected string generate_code()
	{
		// generate the code we are to use for the server
		StringBuilder    code = new StringBuilder();
        code.Append(DeviceUtilities.get_vendor_id());
		code.Append(":" + DateTimeUtilities.get_epoch_utc_timestamp());

        // Only the encrypted form is sent; the plaintext stays in Code so the reply can be checked
        // against it.
        Code = code.ToString();
		return CryptoUtilities.gc_rc4_encrypt(CryptoUtilities.encrypt_key(), code.ToString());
	}

	public bool invoke_api_action()
	{
		// This code cannot process until we are ready to continue with a functional request. So we must pass:
		//		1) Non-Empty Received Data Block
		//		2) Non-Zero SKU String
		//		3) Non-Zero Platform Type
		if (string.IsNullOrEmpty(Receipt) || string.IsNullOrEmpty(SKU) || Platform == Platforms.None)
		{
			// Returning here sends no request, so call_finished() never runs and the CallFinished
			// callback is never invoked.
			return false;
		}

		Hashtable data = new Hashtable();
		
		data[RECEIPT_KEY] = Receipt;
        data[UUID_KEY]    = DeviceUtilities.get_vendor_id();
		data[TIMESTAMP_KEY] = DateTimeUtilities.get_epoch_utc_timestamp();
		data[BUILD_KEY]   = AppInfo.Instance.Version;
		data[PLATFORM_KEY] = (int)Platform;
		data[PRODUCT_KEY] = SKU;
		data[CODE_KEY]    = generate_code();
		m_server_data.Add((object)VERIFY_KEY, data);

		BaseUrl += STORE_PATH;
		return Connect();
	}
	
	protected override void process_server_response(Hashtable ret_data)
	{
		// start from pest-case scenario
		ServerValidated = false;
		// Valid starts true and ServerCode starts as ServerError, so every early return below
		// reports a purchase that goes through without server validation.
		Valid = true;
		ServerCode = VerificationCodes.ServerError;

		if (ret_data.ContainsKey(ERROR_STR_KEY))
		{
			call_finished();
			return;
		}

		if (((bool)ret_data[SUCCESS_KEY]) == false)
		{
			call_finished();
			return;
		}
		
		Hashtable data = ret_data[DATA_KEY] as Hashtable;
		if (data.ContainsKey(VERIFY_KEY) == false)
		{
			call_finished();
			return;
		}

		data = data[VERIFY_KEY] as Hashtable;
		if (data == null)
		{
			call_finished();
			return;
		}

		if (data.ContainsKey(CODE_KEY) == false)
		{
			call_finished();
			return;
		}

		// Validate the server response by sending the code we used to generate the original message
		// and checking that the response also is correct
		String returned_code = data[CODE_KEY] as String;
		// Code was set by generate_code() when the request was built. The server's code must
		// decrypt back to that same plaintext, or the response is treated as unverified.
		if (CryptoUtilities.gc_rc4_decrypt(CryptoUtilities.encrypt_key(), returned_code) != Code)
		{
			call_finished();
			return;
		}

		// ok, we are good to go, we got a response from the server and we know
		// that this is right
		
		// handle the status
		if (data.ContainsKey(STATUS_KEY) == false)
		{
			call_finished();
			return;
		}

		try
		{
			double status = (double)data[STATUS_KEY];
			// The status arrives as a double. For example, 42001.0 prints as "42001" and parses to
			// Invalidated. A whole number outside the enum parses without throwing and lands in
			// the default branch.
			ServerCode = (VerificationCodes)Enum.Parse(typeof(VerificationCodes), status.ToString());
		}
		catch (System.Exception)
		{
			ServerCode = VerificationCodes.ServerError;
		}

		switch (ServerCode)
		{
		// These three codes are the only outcomes that set Valid to false.
		case VerificationCodes.UseCountExceeded:
		case VerificationCodes.Invalidated:
		case VerificationCodes.ProductMismatch:
		{
			ServerValidated = false;
			Valid = false;
		}
		break;

		case VerificationCodes.ProviderServerUnreachable:
		case VerificationCodes.ValidationDisabled:
		case VerificationCodes.ServerError:
		{
			ServerValidated = false;
			Valid = true;
		}
		break;

		case VerificationCodes.Validated:
		{
			ServerValidated = true;
			Valid = true;
		}
		break;

		default:
			{
				ServerValidated = false;
				Valid = true; //even when verification fails we still allow the purchase to go through
			}
			break;
		}
			
		call_finished();
	}
}
