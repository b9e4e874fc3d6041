// Handles a rider's or accessory's special attribute (RolerData.RolerAttributeDeal/OrnamentAttributeDeal).
public delegate void DGDealAttribute(EuAttributeType euAttribute, float param);
