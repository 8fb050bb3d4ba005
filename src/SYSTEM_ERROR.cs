// Errors a request meets before the server answers.
public enum SYSTEM_ERROR
{
    NETWORK_UNREACHABLE = 1000,
    REQUEST_INVALID_RESPONSE_FORMAT = 1001,
}
