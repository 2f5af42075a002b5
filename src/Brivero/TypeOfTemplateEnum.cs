/*
 * Template kinds: master project template or project template.
 */
namespace Brivero
{
    public enum TypeOfTemplateEnum
    {
        MasterProjectTemplate,
        ProjectTemplate
    }
}
