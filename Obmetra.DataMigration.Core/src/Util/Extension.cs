using System;
using System.Collections.Generic;
using System.Linq;
using Obmetra.DataMigration.Core.Architecture;
using Obmetra.DataMigration.Core.Entity;
using Obmetra.DataMigration.Core.Provider;
using Obmetra.DataMigration.Core.Receiver;

namespace Obmetra.DataMigration.Core.Util
{
    /// <summary>
    /// 迁移计划、迁移项与其实体之间的转换
    /// </summary>
    public static class Extension
    {
        /// <summary>
        /// 计划实体转为迁移计划；迁移项只带编码（执行时按编码重新读取）
        /// </summary>
        public static MigrationPlan ToView(this MigrationPlanEntity entity)
        {
            MigrationPlan plan = new MigrationPlan();
            plan.migrPlanCode = entity.MigrPlanCode;
            plan.planComment = entity.Comment;
            plan.cDatetime = entity.CDateTime;
            List<MigrationMappingEntity> mappings = MigrationCommon.GetDbProvider().GetQuery<MigrationMappingEntity>()
                .Where(m => m.MigrPlanCode == entity.MigrPlanCode).ToList();
            plan.Objects = mappings.Select(m => new MigrationObject { MigrObjCode = m.MigrObjCode }).ToList();
            return plan;
        }

        /// <summary>
        /// 迁移计划转为计划实体
        /// </summary>
        public static MigrationPlanEntity ToEntity(MigrationPlan plan)
        {
            MigrationPlanEntity entity = new MigrationPlanEntity();
            entity.MigrPlanCode = plan.migrPlanCode;
            entity.Comment = plan.planComment;
            entity.CDateTime = plan.cDatetime;
            entity.Objects = plan.Objects.Select(o => new MigrationObjectEntity { MigrObjCode = o.MigrObjCode }).ToList();
            return entity;
        }

        /// <summary>
        /// 迁移项实体转为迁移项；withDetail 为 false 时只带编码与增量标志
        /// </summary>
        public static MigrationObject ToView(this MigrationObjectEntity entity, bool withDetail = true)
        {
            MigrationObject migration = new MigrationObject();
            migration.MigrObjCode = entity.MigrObjCode;
            migration.IsOnlyNew = entity.IsOnlyNew;
            if (!withDetail)
                return migration;

            DataBaseProvider provider = (DataBaseProvider)Activator.CreateInstance(Type.GetType(entity.Provider.ProviderType, true));
            provider.DBAreaID = entity.Provider.DBAreaID;
            provider.DBKey = entity.Provider.DBKey;
            provider.Relation.mainTableName = entity.Provider.Relation.MainTableName;
            provider.Relation.relationPrimaryKey = entity.Provider.Relation.RelationPrimaryKey;
            provider.Relation.assistantTables = entity.Provider.Relation.AssistantTables
                .Select(a => new AssistantTable { tableName = a.TableName, foreignKey = a.ForeignKey }).ToList();
            provider.Tables = entity.Provider.Tables.Select(ToView).ToList();

            DataBaseReceiver receiver = (DataBaseReceiver)Activator.CreateInstance(Type.GetType(entity.Receiver.ReceiverType, true));
            receiver.DBAreaID = entity.Receiver.DBAreaID;
            receiver.DBKey = entity.Receiver.DBKey;
            receiver.Tables = entity.Receiver.Tables.Select(ToView).ToList();

            migration.Provider = provider;
            migration.Receiver = receiver;
            foreach (TableMappingEntity mapEntity in entity.Maps)
            {
                TableMapping map = new TableMapping();
                map.ProviderTable = provider.Tables.First(t => t.Name == mapEntity.ProviderTable);
                map.ReceiverTable = receiver.Tables.First(t => t.Name == mapEntity.ReceiverTable);
                foreach (FieldMappingEntity fieldEntity in mapEntity.FieldMappings)
                {
                    FieldMapping field = new FieldMapping();
                    if (!string.IsNullOrWhiteSpace(fieldEntity.ProviderField))
                        field.ProviderField = map.ProviderTable.Fields.First(f => f.FieldName == fieldEntity.ProviderField);
                    field.ReceiverField = map.ReceiverTable.Fields.First(f => f.FieldName == fieldEntity.ReceiverField);
                    field.HasDefault = fieldEntity.HasDefault;
                    field.DefaultValue = fieldEntity.DefaultValue;
                    field.IsReceiverEncrypt = fieldEntity.IsReceiverEncrypt;
                    map.FieldMappings.Add(field);
                }
                migration.Maps.Add(map);
            }
            migration.Policies = entity.Policies
                .Select(p => new SqlScriptPolicy { Point = p.Point, State = p.State, Script = p.Script }).ToList();
            return migration;
        }

        /// <summary>
        /// 迁移项转为迁移项实体，各部分取新的标识
        /// </summary>
        public static MigrationObjectEntity ToEntity(MigrationObject migration)
        {
            DataBaseProvider provider = (DataBaseProvider)migration.Provider;
            DataBaseReceiver receiver = (DataBaseReceiver)migration.Receiver;

            TablesRelationEntity relation = new TablesRelationEntity();
            relation.Id = NewId();
            relation.MainTableName = provider.Relation.mainTableName;
            relation.RelationPrimaryKey = provider.Relation.relationPrimaryKey;
            relation.AssistantTables = provider.Relation.assistantTables.Select(a => new AssistantTableEntity
            {
                Id = NewId(),
                RelationId = relation.Id,
                TableName = a.tableName,
                ForeignKey = a.foreignKey
            }).ToList();

            DataBaseProviderEntity providerEntity = new DataBaseProviderEntity();
            providerEntity.Id = NewId();
            providerEntity.ProviderType = TypeName(provider);
            providerEntity.DBAreaID = provider.DBAreaID;
            providerEntity.DBKey = provider.DBKey;
            providerEntity.RelationId = relation.Id;
            providerEntity.Relation = relation;
            providerEntity.Tables = ToEntity(provider.Tables, providerEntity.Id);

            DataBaseReceiverEntity receiverEntity = new DataBaseReceiverEntity();
            receiverEntity.Id = NewId();
            receiverEntity.ReceiverType = TypeName(receiver);
            receiverEntity.DBAreaID = receiver.DBAreaID;
            receiverEntity.DBKey = receiver.DBKey;
            receiverEntity.Tables = ToEntity(receiver.Tables, receiverEntity.Id);

            MigrationObjectEntity entity = new MigrationObjectEntity();
            entity.MigrObjCode = migration.MigrObjCode;
            entity.IsOnlyNew = migration.IsOnlyNew;
            entity.ProviderId = providerEntity.Id;
            entity.ReceiverId = receiverEntity.Id;
            entity.Provider = providerEntity;
            entity.Receiver = receiverEntity;
            entity.Maps = migration.Maps.Select(m =>
            {
                string mapId = NewId();
                return new TableMappingEntity
                {
                    Id = mapId,
                    MigrObjCode = migration.MigrObjCode,
                    ProviderTable = m.ProviderTable.Name,
                    ReceiverTable = m.ReceiverTable.Name,
                    FieldMappings = m.FieldMappings.Select(f => new FieldMappingEntity
                    {
                        Id = NewId(),
                        TableMappingId = mapId,
                        ProviderField = f.ProviderField == null ? null : f.ProviderField.FieldName,
                        ReceiverField = f.ReceiverField.FieldName,
                        HasDefault = f.HasDefault,
                        DefaultValue = f.DefaultValue,
                        IsReceiverEncrypt = f.IsReceiverEncrypt
                    }).ToList()
                };
            }).ToList();
            entity.Policies = migration.Policies.Select(p => new SqlScriptPolicyEntity
            {
                Id = NewId(),
                MigrObjCode = migration.MigrObjCode,
                Point = p.Point,
                State = p.State,
                Script = p.Script
            }).ToList();
            return entity;
        }

        static TableInfo ToView(DataBaseTableEntity entity)
        {
            TableInfo table = new TableInfo();
            table.Name = entity.Name;
            table.Fields = entity.Fields.Select(f => new FieldInfo
            {
                FieldName = f.FieldName,
                DataType = f.DataType,
                CanNull = f.CanNull,
                IsPrimaryKey = f.IsPrimaryKey,
                IsAutoIncr = f.IsAutoIncr
            }).ToList();
            return table;
        }

        static List<DataBaseTableEntity> ToEntity(List<TableInfo> tables, string endPointId)
        {
            return tables.Select(t =>
            {
                string tableId = NewId();
                return new DataBaseTableEntity
                {
                    Id = tableId,
                    EndPointId = endPointId,
                    Name = t.Name,
                    Fields = t.Fields.Select(f => new FieldEntity
                    {
                        Id = NewId(),
                        TableId = tableId,
                        FieldName = f.FieldName,
                        DataType = f.DataType,
                        CanNull = f.CanNull,
                        IsPrimaryKey = f.IsPrimaryKey,
                        IsAutoIncr = f.IsAutoIncr
                    }).ToList()
                };
            }).ToList();
        }

        static string TypeName(object endPoint)
        {
            Type type = endPoint.GetType();
            return type.FullName + "," + type.Assembly.FullName;
        }

        static string NewId()
        {
            return Guid.NewGuid().ToString();
        }
    }
}
