/*
 * Tracks whether the network is reachable and fetches the current date from an NTP server over
 * UDP. A coroutine started in Start runs a connect-only test every TEST_INTERVAL seconds.
 * query_network_date runs a full request: connect, send a 48-byte client request and receive the
 * 48-byte reply, while a Timer races the receive. Socket callbacks run off the main thread and
 * only store the raw reply in s_ntp_data; a main-thread coroutine polls for it, decodes the server
 * timestamp and raises on_date_set_event. The static s_in_progress flag lets one test or query run
 * at a time, and stop clears it when a request ends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
public class NetworkStateManager : MonoBehaviour
{
    /// <summary>
    /// Per-request state passed as the async state to each socket callback; Flag is a plain field
    /// so Interlocked can swap it and record whether the reply or the timeout got there first.
    /// </summary>
    public class NetworkObject
    {
        public byte[] Data { get; set; }
        public int Flag;
        public bool IsConnectTest { get; set; }
        public Socket Socket { get; set; }
    }
    
    public static event Action<DateTime> on_date_set_event;
    /// <summary>
    /// Reflects the last connection test or socket error and is false until the first test
    /// completes.
    /// </summary>
    public static bool isConnected
    {
        get
        {
            return s_currently_connected;
        }
    }
    
    /// <summary>
    /// Adding a handler creates the manager object if needed; removing one only touches an existing
    /// instance and never creates one.
    /// </summary>
    public static event Action<bool> OnConnectedEvent
    {
        add
        {
            Instance.on_connected_event += value;
        }
        remove
        {
            if (s_instance != null)
            {
                s_instance.on_connected_event -= value;
            }
        }
    }
    
    private Action<bool> on_connected_event;
    
    private void application_resume_event_listener(bool should_start_new_session)
    {
        check_connection_changed();
    }
    
    /// <summary>
    /// Raises the event only when the state differs from the value recorded at the previous check,
    /// then records it; this runs on application resume, so changes between resumes surface there.
    /// </summary>
    private void check_connection_changed()
    {
        if (on_connected_event != null && s_previously_connected != s_currently_connected)
        {
            on_connected_event(s_currently_connected);
        }
        s_previously_connected = s_currently_connected;
    }
    
    /// <summary>
    /// Shutdown is attempted only on a connected socket, and any exception from shutdown or close
    /// is logged and swallowed, so error paths can call this without throwing again.
    /// </summary>
    private static void close_socket(NetworkObject network_object)
    {
        if (network_object != null && network_object.Socket != null)
        {
            try
            {
                if (network_object.Socket.Connected)
                {
                    network_object.Socket.Shutdown(SocketShutdown.Both);
                }
                
                network_object.Socket.Close();
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }
        }
    }
    
    /// <summary>
    /// Opens a UDP socket to the current server of the NTP_SERVER setting (comma-separated
    /// addresses, this machine when unset) and connects it; on_connect_complete goes on from there.
    /// </summary>
    private static void connect_async(bool is_connect_test = false)
    {
        string addr = string.Empty;
        NetworkObject network_object = new NetworkObject { Data = new byte[NTP_MESSAGE_SIZE], Flag = FLAG_NOT_RECEIVED, IsConnectTest = is_connect_test };
        try
        {
            // The server is chosen at s_current_index, wrapped into the list's range; any parse or
            // socket-creation error closes the socket and goes through on_socket_exception, which
            // ends the request.
            string[] servers = (Environment.GetEnvironmentVariable(NTP_SERVER_SETTING) ?? DEFAULT_NTP_SERVER).Split(',');
            s_current_index = wrap(s_current_index, 0, servers.Length - 1);
            addr = servers[s_current_index].Trim();
            IPAddress address = IPAddress.Parse(addr);
            network_object.Socket = new Socket(address.AddressFamily, SocketType.Dgram, ProtocolType.Udp);
            network_object.Socket.BeginConnect(new IPEndPoint(address, UDP_PORT_NUMBER), new AsyncCallback(on_connect_complete), network_object);
        }
        catch (Exception e)
        {
            close_socket(network_object);
            on_socket_exception(e, network_object);
        }
    }
    
    /// <summary>
    /// A test is skipped while another test or a date query holds s_in_progress, so the two never
    /// overlap.
    /// </summary>
    private IEnumerator continuous_connection_test_coroutine()
    {
        while (true)
        {
            if (!s_in_progress)
            {
                s_in_progress = true;
                connect_async(true);
            }
            // wait TEST_INTERVAL seconds before testing the connection again
            yield return new WaitForSeconds(TEST_INTERVAL);
        }
    }
    
    private static void on_connect_complete(IAsyncResult async_result)
    {
        try
        {
            NetworkObject network_object = async_result.AsyncState as NetworkObject;            
            network_object.Socket.EndConnect(async_result);
            // On a UDP socket a connect only fixes the remote endpoint, so this reflects whether
            // that step succeeded, not whether a server answered.
            s_currently_connected = network_object.Socket.Connected;
            if (network_object.IsConnectTest) // only a connection test
            {
                // A connection test ends here without sending any data.
                close_socket(network_object);
                stop();
            }
            else // full blown date query
            {
                byte[] request = new byte[NTP_MESSAGE_SIZE];
                request[0] = 0x1B; // LI = 0, VN = 3, Mode = 3 (client)
                network_object.Socket.BeginSend(request, 0, NTP_MESSAGE_SIZE, SocketFlags.None, new AsyncCallback(on_send_complete), network_object);
            }
        }
        catch (Exception e)
        {
            on_socket_exception(e, async_result.AsyncState as NetworkObject);
        }
    }
    
    private static void on_failure(NetworkObject network_object)    
    {
        s_failures++;
        close_socket(network_object);
    }
    
    private static void on_receive_complete(IAsyncResult async_result)
    {
        try
        {
            NetworkObject network_object = async_result.AsyncState as NetworkObject;            
            // Whichever of the reply and the timeout changes the stored Flag first goes on; the
            // other finds it changed and does nothing.
            if (Interlocked.CompareExchange(ref network_object.Flag, FLAG_RECEIVED, FLAG_NOT_RECEIVED) == FLAG_NOT_RECEIVED)
            {
                int read_total = network_object.Socket.EndReceive(async_result);
                if (read_total < NTP_MESSAGE_SIZE)
                {                    
                    // A short read puts Flag back so a later timeout can still win, and the next
                    // read fills the same buffer from offset read_total.
                    network_object.Flag = FLAG_NOT_RECEIVED;
                    network_object.Socket.BeginReceive(network_object.Data, read_total, NTP_MESSAGE_SIZE - read_total, SocketFlags.None, new AsyncCallback(on_receive_complete), network_object);
                }
                else
                {
                    // Storing the buffer is what the main-thread poll waits for; stop then
                    // disposes the timer and releases s_in_progress.
                    s_ntp_data = network_object.Data;
                    network_object.Socket.Shutdown(SocketShutdown.Both);
                    network_object.Socket.Close();    
                    stop();
                }
            }
        }
        catch(Exception e)
        {
            on_socket_exception(e, async_result.AsyncState as NetworkObject);
        }
    }
    
    private static void on_send_complete(IAsyncResult async_result)
    {
        try
        {
            NetworkObject network_object = async_result.AsyncState as NetworkObject;            
            // The timer is armed only if the receive has not already completed, and it replaces
            // any earlier timer; TIMEOUT is its due time in milliseconds, and it fires once.
            async_result = network_object.Socket.BeginReceive(network_object.Data, 0, NTP_MESSAGE_SIZE, SocketFlags.None, new AsyncCallback(on_receive_complete), network_object);
            if (!async_result.IsCompleted)
            {
                if (s_timer != null)
                {
                    s_timer.Dispose();
                }
                s_timer = new Timer(new TimerCallback(on_timeout), network_object, TIMEOUT, Timeout.Infinite);
            }
        }
        catch(Exception e)
        {
            on_socket_exception(e, async_result.AsyncState as NetworkObject);
        }
    }
    
    private static void on_socket_exception(Exception e, NetworkObject network_object)
    {
        on_failure(network_object);
        // An unreachable network marks the manager disconnected; any other error is logged and
        // passed to retry. Both paths end the request through stop.
        if (e is SocketException && (e as SocketException).SocketErrorCode == SocketError.NetworkUnreachable)
        {
            UnityEngine.Debug.Log ("NetworkStateManager: Network is Unreachable ");
            s_currently_connected = false;
            stop();
        }
        else
        {
            UnityEngine.Debug.Log ("NetworkStateManager::on_socket_exception " + e.ToString());
            retry();
        }
    }
    
    private static void on_timeout(object state)
    {
        NetworkObject network_object = state as NetworkObject;
        // This branch runs only if the reply has not already claimed Flag.
        if (Interlocked.CompareExchange(ref network_object.Flag, FLAG_TIMEOUT, FLAG_NOT_RECEIVED) == FLAG_NOT_RECEIVED)
        {
            if (s_timer != null)
            {
                s_timer.Dispose();
                s_timer = null;
            }
            // The reply's callback now does nothing, so the timeout ends the request itself.
            on_failure(network_object);
            retry();
        }
    }
    
    private static void parse_ntp_data()
    {
        // An all-zero buffer is treated as no reply and leaves s_network_date unchanged.
        bool is_empty = true;
        for(var i = 0; i < NTP_MESSAGE_SIZE; ++i)
        {
            if(s_ntp_data[i] != 0)
            {
                is_empty = false;
                break;
            }
        }

        if (is_empty)
        {
            UnityEngine.Debug.Log("NetworkStateManager.s_ntp_data is empty!");
        }
        else
        {
            // the timestamp starts at byte 40 of the received packet and is eight bytes
            // to extract it we combine the the next four bytes, first bytes combined are
            // is the seconds portion, and the last bytes are the fractional seconds
            ulong seconds = (ulong)s_ntp_data[SERVER_OFFSET] << 24 | (ulong)s_ntp_data[SERVER_OFFSET+1] << 16 | (ulong)s_ntp_data[SERVER_OFFSET+2] << 8 | (ulong)s_ntp_data[SERVER_OFFSET+3];
            ulong fractional_seconds = (ulong)s_ntp_data[SERVER_OFFSET+4] << 24 | (ulong)s_ntp_data[SERVER_OFFSET+5] << 16 | (ulong)s_ntp_data[SERVER_OFFSET+6] << 8 | (ulong)s_ntp_data[SERVER_OFFSET+7];
            // The fraction counts units of 1/2^32 second, so multiplying by 1000 and dividing by
            // 0x100000000 gives milliseconds; for example, seconds 1 and fraction 0x80000000 give
            // 1000 + 500 = 1500 ms after the 1900 epoch.
            ulong ticks_in_ms = seconds * 1000 + ( fractional_seconds * 1000 ) / 0x100000000L;
            s_network_date = new DateTime( 1900, 1, 1, 0, 0, 0, DateTimeKind.Utc );
            s_network_date = s_network_date.AddMilliseconds( (double)ticks_in_ms );
            // Cleared so that a later query waits for fresh data.
            s_ntp_data = null;
            UnityEngine.Debug.Log("NetworkStateManager: Server date is " + s_network_date.ToLongDateString() + " " + s_network_date.ToLongTimeString());
        }
    }
    
    private static IEnumerator poll_data_coroutine()
    {
        // Checks every POLL_RATE seconds on the main thread, where the event handlers then run,
        // and keeps waiting for as long as no reply has been stored.
        while(s_ntp_data == null)
        {
            yield return new WaitForSeconds(POLL_RATE);
        }
        parse_ntp_data();
        if (on_date_set_event != null)
        {
            on_date_set_event(s_network_date);
        }
        yield return null;
    }
    
    public static void query_network_date()
    {
        UnityEngine.Debug.Log("NetworkStateManager: Requestion date from NTP server...");
        // When offline or busy no socket is opened; a date decoded earlier, if there is one, is
        // raised again so listeners still get an answer.
        if(!isConnected || s_in_progress)
        {
            UnityEngine.Debug.Log (string.Format("NetworkStateManager: {0} ", isConnected ? "Request already in progress!" : "Cannot contact server without network access."));
            if (s_network_date != default(DateTime))
            {
                UnityEngine.Debug.Log(string.Format("Returning last received date of: {0} {1} ", s_network_date.ToLongDateString(), s_network_date.ToLongTimeString()));
                if (on_date_set_event != null)
                {
                    on_date_set_event(s_network_date);
                }
            }
        }
        else
        {
            s_ntp_data = null;
            // Starts from s_successful_index when it has been set, where -1 means unset, and
            // otherwise keeps the current index.
            s_current_index = s_successful_index != -1 ? s_successful_index : s_current_index;
            s_failures = 0;
            s_in_progress = true;
            connect_async();
            // The poll coroutine needs a MonoBehaviour to run on, so this call may create the
            // manager object.
            Instance.StartCoroutine(poll_data_coroutine());
        }
    }
    
    private static void retry()
    {
        // retry
        stop();
    }
    
    
    /// <summary>
    /// Subscribes to resume events so connection changes get reported, and starts the periodic
    /// connection test.
    /// </summary>
    private void Start ()
    {
        SessionManager.OnApplicationResumeEvent += application_resume_event_listener;
        StartCoroutine(continuous_connection_test_coroutine());
    }
    
    /// <summary>
    /// Public so other code can end a request; it disposes any pending receive timer and clears
    /// s_in_progress but does not close the socket.
    /// </summary>
    public static void stop()
    {
        if (s_timer != null)
        {
            s_timer.Dispose();
            s_timer = null;
        }
        s_in_progress = false;
    }
    
    /// <summary>
    /// Coroutine counterpart of on_timeout: it waits, then contends for Flag in the same way.
    /// </summary>
    private static IEnumerator timeout_coroutine(NetworkObject network_object)
    {
        yield return new WaitForSeconds(TIMEOUT);
        if (Interlocked.CompareExchange(ref network_object.Flag, FLAG_TIMEOUT, FLAG_NOT_RECEIVED) == FLAG_NOT_RECEIVED)
        {
            on_failure(network_object);
            retry();
        }
    }

    /// <summary>
    /// Maps value into the range from min to max cyclically; with min 0 and max 2 the range is 3,
    /// so 5 gives 2, and -1 is first raised by 3 to 2 and then gives 2. A list with one server
    /// always yields 0.
    /// </summary>
    private static int wrap(int value, int min, int max)
    {
        int range = max - min + 1;
        if (value < min)
        {
            value += range * ((min - value) / range + 1);
        }
        
        return min + (value - min) % range;
    }
    
    private static NetworkStateManager Instance
    {
        get
        {
            if (s_instance == null)
            {
                // Reuses any component already in the scene before creating a new object, and
                // keeps whichever is used across scene loads.
                s_instance = (NetworkStateManager) FindObjectOfType(typeof(NetworkStateManager));
                if (s_instance == null)
                {
                    s_instance = new GameObject(MANAGER_OBJECT_NAME).AddComponent<NetworkStateManager>();
                }
                DontDestroyOnLoad(s_instance.gameObject);
            }
            return s_instance;
        }
    }

    private const string MANAGER_OBJECT_NAME = "NetworkStateManager";
    private const int NTP_MESSAGE_SIZE = 48;
    private const int TIMEOUT = 3000;
    private const int UDP_PORT_NUMBER = 123;
    private const string NTP_SERVER_SETTING = "NTP_SERVER";
    private const string DEFAULT_NTP_SERVER = "127.0.0.1";
    private const float POLL_RATE = 0.5f;
    private const float TEST_INTERVAL = 10; // test for a connection every x seconds
    /// <summary>
    /// Flag values for the race between reply and timeout; only a change away from
    /// FLAG_NOT_RECEIVED lets a side go on.
    /// </summary>
    private const int FLAG_NOT_RECEIVED = 0;
    private const int FLAG_RECEIVED = 1;
    private const int FLAG_TIMEOUT = 2; 
    private const byte SERVER_OFFSET = 40;

    private static int s_current_index = 0;
    private static bool s_currently_connected = false;
    private static int s_failures = 0;
    private static bool s_in_progress = false;
    private static NetworkStateManager s_instance = null;
    private static DateTime s_network_date = default(DateTime);
    private static byte[] s_ntp_data = null;
    private static bool s_previously_connected = false;
    /// <summary>
    /// -1 means that no server index has been recorded.
    /// </summary>
    private static int s_successful_index = -1;
    private static Timer s_timer = null;
}
