namespace EvmeVo.Dtos
{
	/// <summary>
	/// A device found on one of the connection interfaces (serial, network, setup), with the item
	/// that stands for it.
	/// </summary>
	public interface IConnectionInterfaceDeviceDetail
	{
		ElectronicItemState ElectronicItem { get; }
	}
}
