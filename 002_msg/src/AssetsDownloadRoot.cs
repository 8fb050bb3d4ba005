/*
 * Where an asset bundle is downloaded: None (tid 0) comes with the first update; other tids are
 * fetched later.
 */
public enum AssetsDownloadRoot
{
    None = 0,
}
