/*
 * Runs the in-app purchase path against a local receipt server process and the store. The fixture
 * starts the server once for the class and points the game's server URL setting at it. Each test
 * boots the game, waits until the store is ready, then steps frames until its transaction leaves
 * Ongoing. Payments are seen through the static amount-changed event, and server outcomes through
 * the captured debug log. The validator and sale tests skip the store: they feed a server response
 * straight into a validator subclass, or switch offers with a sale component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// Starts the receipt-server stand-in on a free loopback port and points the game's setting at it.
public sealed class ReceiptServerFixture : IDisposable
{
	private readonly Process m_server;
	public readonly List<string> Requests = new List<string>();

	public ReceiptServerFixture()
	{
		// Python's -u switch keeps the script's output unbuffered, so the port line and each
		// request line arrive as soon as they are printed.
		m_server = Process.Start(new ProcessStartInfo("python3", "-u " + Scene.repo_file("stubs", "ReceiptServer", "receipt_server.py"))
			{ RedirectStandardOutput = true, UseShellExecute = false });
		// The server's first output line is the port it listens on, and this read blocks until
		// that line is printed.
		string port = m_server.StandardOutput.ReadLine();
		// A background thread reads every later line into Requests under its lock. Because it is a
		// background thread, it does not keep the test process alive.
		new Thread(() => { string line; while ((line = m_server.StandardOutput.ReadLine()) != null) lock (Requests) Requests.Add(line); }) { IsBackground = true }.Start();
		Environment.SetEnvironmentVariable(GCServerCall.SERVER_URL_SETTING, "http://127.0.0.1:" + port + "/");
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable(GCServerCall.SERVER_URL_SETTING, null);
		m_server.Kill();
		m_server.Dispose();
	}
}

[Collection("engine")]
public class IAPTests : IClassFixture<ReceiptServerFixture>
{
	private readonly ReceiptServerFixture m_server;

	public IAPTests(ReceiptServerFixture server)
	{
		m_server = server;
	}

	private static IAPManager IAP { get { return MonoBehaviourSingleton<IAPManager>.Instance; } }

	// Records what purchases pay, as "type amount", for the running session.
	private static List<string> record_iap_payments()
	{
		List<string> paid = new List<string>();
		// The handler stays on the static event. Only changes with the IAP source are recorded, as
		// the type name and the change, for example "CurrencyPremium 100".
		PlayerResourceManager.on_amount_changed_event += (type, change, source) =>
		{
			if (source == PlayerResourceSource.IAP)
				paid.Add(type + " " + change);
		};
		return paid;
	}

	// Steps frames until done; answers over HTTP come in real time, so this also waits a little.
	private static void frames_until(Func<bool> done)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!done())
		{
			// Ten seconds of wall time bound the wait, so the test fails instead of hanging.
			Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), "timed out");
			Harness.frames(1);
			Thread.Sleep(1);
		}
	}

	private static void start_ready()
	{
		Harness.start();
		frames_until(() => IAP.Platform.ReadyForPurchases);
	}

	[Fact]
	public void init_fills_prices_unpaid_purchase_fails_and_paid_one_is_paid_once_and_refused_by_server()
	{
		start_ready();
		IAPOffer gems = IAP.get_offer_by_name("GemsSmall");
		Assert.Equal("0,89 €", gems.Price);
		Assert.Equal(0.89, gems.PriceInLocalCurrency, 6);
		Assert.Equal("EUR", gems.CurrencyCode);
		List<string> paid_contents = record_iap_payments();

		ITransactionInfo unpaid = IAP.purchase(gems);
		// Purchases have not been marked as paid yet, so the store fails this one and nothing is
		// paid out.
		frames_until(() => unpaid.Status != TransactionResult.Ongoing);
		Assert.Equal(TransactionResult.Failed, unpaid.Status);
		Assert.Contains("not paid", unpaid.Error);
		Assert.Empty(paid_contents);
		Assert.False(IAP.MadePurchaseEver);

		StringWriter log = Harness.capture_log();
		GoogleIAB.set_purchases_paid(true);
		ITransactionInfo paid = IAP.purchase(gems);
		// Besides the status, the test waits for the PurchaseCompleted log line and then steps
		// three more frames before it checks the payment and the log.
		frames_until(() => paid.Status != TransactionResult.Ongoing && log.ToString().Contains("PurchaseCompleted"));
		Harness.frames(3);
		Assert.Equal(TransactionResult.Successful, paid.Status);
		Assert.Equal(new[] { "CurrencyPremium 100" }, paid_contents);
		Assert.True(IAP.MadePurchaseEver);
		// The server refused the receipt: not valid, so the Cheater attribute path is taken.
		Assert.Contains("\"Valid\":\"False\"", log.ToString());
		Assert.Contains("\"ReturnCode\":\"Invalidated\"", log.ToString());
		lock (m_server.Requests)
			Assert.Contains(m_server.Requests, x => x.Contains("POST /store.php"));
	}

	[Fact]
	public void purchase_with_the_receipt_server_unreachable_is_paid_and_reported_as_server_error()
	{
		// Binding to port 0 lets the system pick a free loopback port. Stopping the listener
		// leaves nothing listening on that port, so the receipt server can't be reached.
		System.Net.Sockets.TcpListener closed = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		closed.Start();
		int port = ((System.Net.IPEndPoint)closed.LocalEndpoint).Port;
		closed.Stop();
		string server_url = Environment.GetEnvironmentVariable(GCServerCall.SERVER_URL_SETTING);
		// The setting is restored in finally, so later tests in the class reach the fixture's
		// server again.
		Environment.SetEnvironmentVariable(GCServerCall.SERVER_URL_SETTING, "http://127.0.0.1:" + port);
		try
		{
			start_ready();
			StringWriter log = Harness.capture_log();
			List<string> paid_contents = record_iap_payments();
			GoogleIAB.set_purchases_paid(true);
			ITransactionInfo paid = IAP.purchase(IAP.get_offer_by_name("GemsSmall"));
			frames_until(() => paid.Status != TransactionResult.Ongoing && log.ToString().Contains("PurchaseCompleted"));
			Assert.Equal(new[] { "CurrencyPremium 100" }, paid_contents);
			// With no server answer the receipt still counts as valid and is reported with the
			// ServerError code, and the purchase is still paid out.
			Assert.Contains("\"Valid\":\"True\"", log.ToString());
			Assert.Contains("\"ReturnCode\":\"ServerError\"", log.ToString());
		}
		finally
		{
			Environment.SetEnvironmentVariable(GCServerCall.SERVER_URL_SETTING, server_url);
		}
	}

	[Fact]
	public void unconsumed_purchase_found_at_init_is_paid_before_ready_and_entitlement_is_restored()
	{
		start_ready();
		List<string> paid_contents = record_iap_payments();
		GoogleIAB.set_purchases_paid(true);
		ITransactionInfo starter = IAP.purchase(IAP.get_offer_by_name("StarterPack"));
		frames_until(() => starter.Status != TransactionResult.Ongoing);
		Assert.Equal(TransactionResult.Successful, starter.Status);
		// This purchase is started but not awaited, so its answer is still pending at the reset.
		IAP.purchase(IAP.get_offer_by_name("GemsSmall"));

		// The app is killed before the store's answer comes and before it saves: at the next start
		// the store holds both purchases.
		paid_contents.Clear();
		// No EngineHost.quit comes before the reset, so nothing from this session is saved.
		EngineHost.reset();
		Scene.build();
		Harness.frames(1);
		frames_until(() => IAP.Platform.Initialized);
		// The store is initialized before it is ready: the purchases it holds are paid out in
		// between.
		Assert.False(IAP.Platform.ReadyForPurchases);
		frames_until(() => IAP.Platform.ReadyForPurchases);
		// The starter pack pays both currencies first, then the pending gems purchase pays 100.
		Assert.Equal(new[] { "CurrencyPremium 200", "CurrencyPrimary 2000", "CurrencyPremium 100" }, paid_contents);
		Assert.True(IAP.MadePurchaseEver);

		// Once saved, the held entitlement and the consumed purchase are not paid again; the
		// store still holds the entitlement.
		EngineHost.quit();
		EngineHost.reset();
		Scene.build();
		Harness.frames(1);
		paid_contents = record_iap_payments();
		frames_until(() => IAP.Platform.ReadyForPurchases);
		Assert.Empty(paid_contents);
		Assert.True(IAP.MadePurchaseEver);
	}

	[Fact]
	public void second_purchase_while_one_is_active_fails_with_its_message()
	{
		start_ready();
		List<string> failures = new List<string>();
		IAP.Platform.on_purchase_failed_event += failures.Add;
		IAP.purchase(IAP.get_offer_by_name("GemsSmall"));
		IAP.purchase(IAP.get_offer_by_name("CoinsPack"));
		// The second purchase fails at once, before any frame is stepped, and the first one stays
		// the ongoing transaction.
		Assert.Equal(new[] { "A transaction was already active; only one transaction can be queued at a time" }, failures);
		Assert.Equal("GemsSmall", IAP.Platform.OngoingTransaction.Offer.Name);
	}

	private class ValidatorProbe : IAPReceiptValidator
	{
		/// <summary>
		/// Builds the verify block a server would send, with the given status and a code. The code
		/// is the validator's own generated code, or, when echo_own_code is false, one encrypted
		/// for another device string. The block is wrapped as a successful response and passed to
		/// process_server_response.
		/// </summary>
		public void answer(object status, bool echo_own_code)
		{
			string code = generate_code();
			if (!echo_own_code)
				code = CryptoUtilities.gc_rc4_encrypt(CryptoUtilities.encrypt_key(), "another-device:1");
			Hashtable verify = new Hashtable { { CODE_KEY, code }, { STATUS_KEY, status } };
			process_server_response(new Hashtable { { SUCCESS_KEY, true }, { DATA_KEY, new Hashtable { { VERIFY_KEY, verify } } } });
		}
	}

	/// <summary>
	/// Status 0 with the echoed code validates, 42001 invalidates, and 42004 stays valid without
	/// server validation. The unknown status 7 stays valid and is kept as the code. A code that
	/// isn't the validator's own gives ServerError. Statuses are doubles, the type decode_json
	/// gives JSON numbers.
	/// </summary>
	[Theory]
	[InlineData(0.0, true, true, true, IAPReceiptValidator.VerificationCodes.Validated)]
	[InlineData(42001.0, true, false, false, IAPReceiptValidator.VerificationCodes.Invalidated)]
	[InlineData(42004.0, true, true, false, IAPReceiptValidator.VerificationCodes.ProviderServerUnreachable)]
	[InlineData(7.0, true, true, false, (IAPReceiptValidator.VerificationCodes)7)]
	[InlineData(42001.0, false, true, false, IAPReceiptValidator.VerificationCodes.ServerError)]
	public void validator_reads_the_server_code(double status, bool echo_own_code, bool valid, bool server_validated, IAPReceiptValidator.VerificationCodes code)
	{
		Harness.start();
		ValidatorProbe validator = new ValidatorProbe();
		object finished = null;
		validator.CallFinished = x => finished = x;
		validator.answer(status, echo_own_code);
		// The callback receives the validator itself.
		Assert.Same(validator, finished);
		Assert.Equal(valid, validator.Valid);
		Assert.Equal(server_validated, validator.ServerValidated);
		Assert.Equal(code, validator.ServerCode);
	}

	private class ProbeSale : IAPSale
	{
		public int Activations;
		public int Deactivations;
		/// <summary>
		/// The overrides count their calls, so the test can see whether activation reached its
		/// internal step.
		/// </summary>
		protected override void activate_internal() { Activations++; }
		protected override void deactivate_internal() { Deactivations++; }
		public override bool should_activate() { return true; }
	}

	private static ProbeSale make_sale(string[] to_disable, string[] to_enable)
	{
		ProbeSale sale = new GameObject("Sale").AddComponent<ProbeSale>();
		Inspector.set(sale, "m_sales_to_disable", new List<string>(to_disable));
		// Inspector.set returns the component it changed, which is cast back to ProbeSale.
		return (ProbeSale)Inspector.set(sale, "m_sales_to_enable", new List<string>(to_enable));
	}

	[Fact]
	public void sale_switches_offers_by_name_and_one_naming_an_unknown_or_doubled_offer_changes_nothing()
	{
		Harness.start();
		IAPOffer regular = IAP.get_offer_by_name("GemsLarge");
		IAPOffer on_sale = IAP.get_offer_by_name("GemsLargeSale");

		ProbeSale sale = make_sale(new[] { "GemsLarge" }, new[] { "GemsLargeSale" });
		sale.activate();
		Assert.False(regular.OfferEnabled);
		Assert.True(on_sale.OfferEnabled);
		sale.deactivate();
		Assert.True(regular.OfferEnabled);
		Assert.False(on_sale.OfferEnabled);
		Assert.Equal(1, sale.Activations);
		Assert.Equal(1, sale.Deactivations);

		// A sale that names an unknown offer, or names one offer both to disable and to enable, is
		// refused as a whole: no offer changes and activate_internal is never called.
		foreach (ProbeSale refused in new[] { make_sale(new[] { "GemsLarge" }, new[] { "NoSuchOffer" }), make_sale(new[] { "GemsLarge" }, new[] { "GemsLargeSale", "GemsLarge" }) })
		{
			refused.activate();
			Assert.True(regular.OfferEnabled);
			Assert.False(on_sale.OfferEnabled);
			Assert.Equal(0, refused.Activations);
		}
	}
}
