/// <summary>
/// Holds display paths and level-dependent numbers for a soul card. SoulCardResource builds the
/// four image paths for the card's normal and final forms from a BS_RES_PET_CARD row. SoulCardSpec
/// copies fixed values from a BS_PET_CARD row and asks the table on
/// MonoSingleton&lt;Document&gt;.Instant for the sell price and experience capacity at a given
/// level.
/// </summary>
public struct SoulCardResource
  {
    public string normalIconPath;
    public string finalIconPath;
    public string normalCardPath;
    public string finalCardPath;

    public SoulCardResource(SoulCardResource rhs)
    {
      this.normalIconPath = rhs.normalIconPath;
      this.finalIconPath = rhs.finalIconPath;
      this.normalCardPath = rhs.normalCardPath;
      this.finalCardPath = rhs.finalCardPath;
    }

    /// <summary>
    /// The icon and card images each share one directory. File 1 is the normal form and file 2 is
    /// the final form.
    /// </summary>
    public SoulCardResource(BS_RES_PET_CARD resource, bool final)
    {
      this.normalIconPath = resource.CombinePath(resource.petIconPath, resource.petIconFile1, BS_DATA.FileTypes.Image);
      this.finalIconPath = resource.CombinePath(resource.petIconPath, resource.petIconFile2, BS_DATA.FileTypes.Image);
      this.normalCardPath = resource.CombinePath(resource.petCardPath, resource.petCardFile1, BS_DATA.FileTypes.Image);
      this.finalCardPath = resource.CombinePath(resource.petCardPath, resource.petCardFile2, BS_DATA.FileTypes.Image);
    }
  }

  public struct SoulCardSpec
  {
    public int price;
    public int minLevel;
    public int maxLevel;
    public int frame;
    public int experience;
    public int grade;
    public int petClass;
    public int combineIndex;
    /// <summary>
    /// Supplied by the caller, not read from the table. It is a long, the same type as expCapacity.
    /// </summary>
    public long expPoint;
    public long expCapacity;

    public SoulCardSpec(SoulCardSpec rhs)
    {
      this.price = rhs.price;
      this.minLevel = rhs.minLevel;
      this.maxLevel = rhs.maxLevel;
      this.frame = rhs.frame;
      this.experience = rhs.experience;
      this.grade = rhs.grade;
      this.petClass = rhs.petClass;
      this.combineIndex = rhs.combineIndex;
      this.expPoint = rhs.expPoint;
      this.expCapacity = rhs.expCapacity;
    }

    /// <summary>
    /// Only price and expCapacity depend on level, because both are computed by the table from the
    /// level and a base value in the row. The level itself is not stored, and the other fields come
    /// straight from the row.
    /// </summary>
    public SoulCardSpec(BS_PET_CARD information, int level, long expPoint)
    {
      this.price = MonoSingleton<Document>.Instant.Table.GetPetLevelSellCost(level, information.sellCost);
      this.minLevel = information.petStartLevel;
      this.maxLevel = information.petMaxLevel;
      this.frame = information.cardFrame;
      this.experience = information.cardExp;
      this.grade = information.petGrade;
      this.petClass = information.petClassType;
      this.combineIndex = information.combineIndex;
      this.expPoint = expPoint;
      this.expCapacity = MonoSingleton<Document>.Instant.Table.GetPetLevelExperienceCapacity(level, information.petLevelupTypeExp);
    }
  }
