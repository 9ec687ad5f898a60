namespace OptoProductModuleApi.Dtos
{
    public enum EConnectionType
    {
        Serial,
        Ethernet,
    }
}
