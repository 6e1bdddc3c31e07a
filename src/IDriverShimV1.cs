namespace DXMLBase
{
	/*
		This interface should be implemented by the driver shim for backwards
		compatibility with previous driver models.
	*/
	public interface IDriverShimV1 : IDriverShim
	{
		/*
			--------------------------------------------------------------------------------
			getSubscriptionServiceShim - called by the driver manager if the driver has
			subscriber capabilities.  This function should return an instance of
			the subscription service portion of the shim.
			--------------------------------------------------------------------------------
		*/
		ISubscriptionServiceShim getSubscriptionServiceShim();
	}//IDriverShimV1
}//namespace DXMLBase
