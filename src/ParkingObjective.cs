/// <summary>
/// What Game waits for next. PARK_TRUCK comes first, so it is the objective a level without a
/// trailer starts from.
/// </summary>
public enum ParkingObjective {PARK_TRUCK, PARK_TRAILER, PARKED};
