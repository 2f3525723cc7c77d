/// <summary>
/// Holds AvatarData entries through the Inventory base class, adding a copy constructor that routes
/// through Assign.
/// </summary>
public sealed class AvatarInventory : Inventory<AvatarData> 
{

    public AvatarInventory()
    {

    }

    public AvatarInventory(AvatarInventory rhs)
    {
        Assign(rhs);
    }
    
    public void Assign(AvatarInventory rhs)	
    {



    }

	public void Filtering(object option)
	{

	}
	
	public void Sorting(object option)
	{

	}
}
