namespace ZenbeRia.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed partial class add_log_id_ : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(add_log_id_));
        
        string IMigrationMetadata.Id
        {
            get { return "202212140530243_add_log_id_"; }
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
