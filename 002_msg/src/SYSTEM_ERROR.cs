// Errors a request meets before the server answers; above the codes 1 to 999 that servers send.
public enum SYSTEM_ERROR
{
    NETWORK_UNREACHABLE = 1000,
    REQUEST_INVALID_RESPONSE_FORMAT = 1001,
}
