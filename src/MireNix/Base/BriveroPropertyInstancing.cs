namespace MireNix.Base
{
}
