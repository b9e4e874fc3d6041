// Pipe kinds by layout id: eu_add is the speed-up pipe (ControlSlide pushes the rider on id 23).
public enum EuPipeType
{
    eu_add = 23,
}
