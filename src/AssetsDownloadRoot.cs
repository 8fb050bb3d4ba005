// Where an asset bundle is downloaded.
public enum AssetsDownloadRoot
{
    None = 0,
}
