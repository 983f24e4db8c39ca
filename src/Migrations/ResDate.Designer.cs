namespace ZenbeRia.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed partial class ResDate : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ResDate));
        
        string IMigrationMetadata.Id
        {
            get { return "202301230511141_ResDate"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
